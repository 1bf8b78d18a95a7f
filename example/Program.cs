using System;
using PokemonTTRPG_Lib;

// A caller of the library: one attack, the teams saved and loaded back, the settings, and the
// version check; "update" as argument starts the self-update, which discards edits to tracked files.
var attacker = new Pokemon("Pikachu", 35, 90, 55, 50, 40, 50);
var defender = new Pokemon("Onix", 35, 70, 45, 30, 160, 45);
var move = new Move(damageBase: 6, effectiveness: 1.5, specialAttack: true, stabBonus: true, critical: false);

var calculator = new DamageCalculator();
Console.WriteLine(calculator.CalculateAttack(attacker, defender, move));
Console.WriteLine($"TotalDamage: {calculator.TotalDamage}");

var data = new PokemonData();
data.AttackingPokemon[0] = attacker;
data.DefendingPokemon[0] = defender;
PokemonData.SaveData(data);

PokemonData loaded = PokemonData.LoadData();
foreach (var (team, pokemon) in new[] { ("Attacking", loaded.AttackingPokemon), ("Defending", loaded.DefendingPokemon) })
{
    Console.WriteLine($"{team}: " + string.Join(", ", Array.ConvertAll(pokemon, p => p == null ? "-" : $"{p.Name} (Atk {p.Attack}, SpAtk {p.SpAttack}, Def {p.Defense}, SpDef {p.SpDefense})")));
}

var config = new AppConfig();
Console.WriteLine($"LoadConfig: {config.LoadConfig()}, MessageBoxOnParseFail: {config.MessageBoxOnParseFail}");

Console.WriteLine($"IsGitInstalled: {VersionChecker.IsGitInstalled()}");
Console.WriteLine($"IsLatestVersion: {VersionChecker.IsLatestVersion()}");
if (args.Length > 0 && args[0] == "update")
{
    VersionChecker.Update();
    Console.WriteLine("Update started");
}
