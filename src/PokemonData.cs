/*
 * Persists two six-slot teams of Pokemon. SaveData serializes them to JSON, compresses and
 * Base64-encodes that text through CompressionHelper, and writes AppData\Data.txt under the
 * current directory. LoadData reverses these steps.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace PokemonTTRPG_Lib
{
    public enum Type_
    {
        Normal,
    }

    public class PokemonData
    {
        public static string CD => Environment.CurrentDirectory;
        public static string DataDir => CD + "\\AppData";

        public Pokemon[] AttackingPokemon { get; set; }
        public Pokemon[] DefendingPokemon { get; set; }

        public PokemonData()
        {
            // Slots start as null entries until filled.
            AttackingPokemon = new Pokemon[6];
            DefendingPokemon = new Pokemon[6];
        }

        public static void SaveData(PokemonData data)
        {
            if (!Directory.Exists(DataDir))
            {
                Directory.CreateDirectory(DataDir);
            }

            var json = CompressionHelper.Compress(JsonConvert.SerializeObject(data));
            File.WriteAllText(DataDir + "\\Data.txt", json);
        }

        public static PokemonData LoadData()
        {
            if (!Directory.Exists(DataDir))
            {
                Directory.CreateDirectory(DataDir);
            }

            try
            {
                // A missing file, bad Base64, corrupt compressed data or invalid JSON all throw
                // here and end in the catch.
                var json = CompressionHelper.Decompress(File.ReadAllText(DataDir + "\\Data.txt"));
                PokemonData data = JsonConvert.DeserializeObject<PokemonData>(json);
                if (data != null) 
                { 
                    return data; 
                }
                else
                    return new PokemonData();
            }
            catch
            {
                // Every load failure yields fresh empty teams, and the broken file is left as it
                // is until the next save.
                return new PokemonData();
            }
        }
    }
}
