/*
 * Holds a creature's name and stats. DamageCalculator uses Attack and Defense for physical moves
 * and SpAttack and SpDefense for special ones.
 */
namespace PokemonTTRPG_Lib
{
    public class Pokemon
    {
        public string Name { get; set; }
        public int Health { get; set; }
        public int Speed { get; set; }
        public int Attack { get; set; }
        public int SpAttack { get; set; }
        public int Defense { get; set; }
        public int SpDefense { get; set; }

        public Pokemon(string name, int health, int speed, int attack, int spAttack, int defense, int spDefense)
        {
            Name = name;
            Health = health;
            Speed = speed;
            Attack = attack;
            SpAttack = spAttack;
            Defense = defense;
            SpDefense = spDefense;
        }
    }
}
