/*
 * Rolls damage for one move. The damage base, raised by 2 with STAB, picks a dice set from a fixed
 * table, and a critical hit doubles the dice count. The rolled sum plus the modifier gets the
 * attacker's Attack or SpAttack added and the defender's matching defense subtracted, with a floor
 * of 1. The result is then multiplied by effectiveness and rounded down. A readable trace of each
 * step is returned as a string, while the integer result is left in TotalDamage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PokemonTTRPG_Lib
{
    public class DamageCalculator
    {
        public int TotalDamage { get; set; }

        /// <summary>
        /// Reused across calls and cleared at the start of CalculateAttack, so the returned string
        /// holds only the latest attack.
        /// </summary>
        private StringBuilder Sb = new StringBuilder();

        public string CalculateAttack(Pokemon attackingPokemon, Pokemon defendingPokemon, Move move)
        {
            Sb.Clear();
            
            int base_damage = move.DamageBase;

            if (move.STAB_Bonus)
            {
                // STAB shifts the table lookup by two rows, e.g. base 6 becomes 8, giving 2d8+10
                // instead of 2d6+8.
                base_damage += 2;
            }

            // Any value outside 1 to 28 after the STAB bonus throws, e.g. base 27 with STAB
            // becomes 29.
            DamageDice dice = DamageBaseToDice(base_damage);
            if (move.Critical)
            {
                // Only the dice count doubles and the modifier stays, so a critical on base 8
                // rolls 4d8+10.
                dice.DiceNum *= 2;
            }

            Sb.Append($"{dice.DiceNum}d{dice.DiceSides}+{dice.Modifier}: (");
            for (int i = 0; i < dice.DiceNum; i++)
            {
                // NextRoll records each roll in DiceRolls, and DamageTotal later sums exactly
                // these rolls.
                Sb.Append(dice.NextRoll());
                if (i < dice.DiceNum - 1)
                {
                    Sb.Append("+");
                }
            }
            Sb.Append($")+{dice.Modifier}");

            // E.g. rolls of 3 and 5 on 2d8+10 give 8 + 10 = 18.
            double dmg = dice.DamageTotal() + dice.Modifier;

            Sb.Append($" = {dmg}");

            if (move.SpecialAttack)
            {
                dmg = (dmg + attackingPokemon.SpAttack) - defendingPokemon.SpDefense;
                // The floor is applied before effectiveness, e.g. 18 + 12 - 40 = -10 becomes 1.
                if (dmg <= 0)
                {
                    dmg = 1;
                }

                Sb.Append($"+{attackingPokemon.SpAttack}-{defendingPokemon.SpDefense} = {dmg}");
            }
            else
            {
                dmg = (dmg + attackingPokemon.Attack) - defendingPokemon.Defense;
                if (dmg <= 0)
                {
                    dmg = 1;
                }

                Sb.Append($"+{attackingPokemon.Attack}-{defendingPokemon.Defense} = {dmg}");
            }

            // Rounding down happens after the multiply: 25 * 1.5 = 37.5 gives 37, and 1 * 0.5
            // gives 0.
            dmg = Math.Floor(dmg * move.Effectiveness);
            Sb.Append($"*{move.Effectiveness} = {dmg}");

            TotalDamage = (int)dmg;
            return Sb.ToString();
        }

        /// <summary>
        /// Builds a new DamageDice per call, so its roll list starts empty for each attack.
        /// </summary>
        private DamageDice DamageBaseToDice(int baseDamage)
        {
            switch (baseDamage)
            {
                //        Num, Sides, Modifier
                case 1:  return new DamageDice(1,    6, 1);
                case 2:  return new DamageDice(1,    6, 3);
                case 3:  return new DamageDice(1,    6, 5);
                case 4:  return new DamageDice(1,    8, 6);
                case 5:  return new DamageDice(1,    8, 8);

                case 6:  return new DamageDice(2,    6, 8);
                case 7:  return new DamageDice(2,    6, 10);
                case 8:  return new DamageDice(2,    8, 10);
                case 9:  return new DamageDice(2,    10, 10);

                case 10: return new DamageDice(3,    8, 10);
                case 11: return new DamageDice(3,    10, 10);
                case 12: return new DamageDice(3,    12, 10);

                case 13: return new DamageDice(4,    10, 10);
                case 14: return new DamageDice(4,    10, 15);
                case 15: return new DamageDice(4,    10, 20);

                case 16: return new DamageDice(5,    10, 20);
                case 17: return new DamageDice(5,    12, 25);

                case 18: return new DamageDice(6,    12, 25);
                case 19: return new DamageDice(6,    12, 30);
                case 20: return new DamageDice(6,    12, 35);
                case 21: return new DamageDice(6,    12, 40);
                case 22: return new DamageDice(6,    12, 45);
                case 23: return new DamageDice(6,    12, 50);
                case 24: return new DamageDice(6,    12, 55);
                case 25: return new DamageDice(6,    12, 60);

                case 26: return new DamageDice(7,    12, 65);

                case 27: return new DamageDice(8,    12, 70);
                case 28: return new DamageDice(8,    12, 80);

                default: throw new Exception("Invalid input");
            }
        }
    }

    public class DamageDice
    {    
        public int DiceSides { get; set; }
        public int DiceNum { get; set; }
        public int Modifier { get; set; }

        public List<int> DiceRolls { get; set; }

        private Random Random = new Random();

        public DamageDice(int diceNum, int diceSides, int modifier)
        {
            DiceSides = diceSides;
            DiceNum = diceNum;
            Modifier = modifier;
            DiceRolls = new List<int>();
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so the result lies in 1 to DiceSides inclusive.
        /// </summary>
        public int NextRoll()
        {
            int num = Random.Next(1, DiceSides + 1);
            DiceRolls.Add(num);
            return num;
        }

        /// <summary>
        /// Sums every roll recorded so far, or 0 if NextRoll was never called.
        /// </summary>
        public int DamageTotal()
        {
            int tot = 0;
            foreach (int i in DiceRolls)
            {
                tot += i;
            }

            return tot;
        }
    }
}
