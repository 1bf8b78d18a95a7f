/*
 * Round-trips both teams through PokemonData.SaveData and LoadData in the temporary directory. It
 * also checks that a data file that is not Base64 loads as two empty six-slot teams instead of
 * throwing.
 */
using System.IO;
using Xunit;

namespace PokemonTTRPG_Lib.Tests
{
    public class PokemonDataTests : InTempDir
    {
        [Fact]
        public void SaveData_ThenLoadData_GivesTheTeamsBack()
        {
            var data = new PokemonData();
            data.AttackingPokemon[0] = new Pokemon("Pikachu", 35, 90, 55, 50, 40, 50);
            // Slot 5 is the last of six, so filling it checks that the far end and the empty slots
            // before it survive the save.
            data.DefendingPokemon[5] = new Pokemon("Onix", 35, 70, 45, 30, 160, 45);

            PokemonData.SaveData(data);
            PokemonData loaded = PokemonData.LoadData();

            Pokemon first = loaded.AttackingPokemon[0];
            Assert.Equal(("Pikachu", 35, 90, 55, 50, 40, 50), (first.Name, first.Health, first.Speed, first.Attack, first.SpAttack, first.Defense, first.SpDefense));
            Assert.Equal("Onix", loaded.DefendingPokemon[5].Name);
            Assert.Equal(160, loaded.DefendingPokemon[5].Defense);
            Assert.Equal(6, loaded.AttackingPokemon.Length);
            Assert.Null(loaded.AttackingPokemon[1]);
            Assert.Null(loaded.DefendingPokemon[0]);
        }

        [Fact]
        public void LoadData_FileNotBase64_GivesEmptyTeams()
        {
            // DataDir need not exist in a fresh directory, so it is created before the bad file is
            // written.
            Directory.CreateDirectory(PokemonData.DataDir);
            File.WriteAllText(PokemonData.DataDir + "\\Data.txt", "not base64!");

            PokemonData loaded = PokemonData.LoadData();

            // Assert.Equal compares arrays element by element, so each team must be six nulls.
            Assert.Equal(new Pokemon[6], loaded.AttackingPokemon);
            Assert.Equal(new Pokemon[6], loaded.DefendingPokemon);
        }
    }
}
