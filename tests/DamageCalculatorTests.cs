/*
 * Pins down the breakdown text and the TotalDamage that DamageCalculator.CalculateAttack produces,
 * using Pokemon from Mon that differ only in their four fighting stats. The tests cover the dice
 * head, which stat pair a special move uses, the floor of one before effectiveness, and the
 * Exception thrown for damage bases 0 and 29, and for 27 once STAB is added.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace PokemonTTRPG_Lib.Tests
{
    public class DamageCalculatorTests
    {
        /// <summary>
        /// Health 50 and Speed 10 are fixed; by the constructor order checked in PokemonDataTests,
        /// the four parameters fill Attack, SpAttack, Defense and SpDefense.
        /// </summary>
        private static Pokemon Mon(int attack, int spAttack, int defense, int spDefense) =>
            new Pokemon("Mon", 50, 10, attack, spAttack, defense, spDefense);

        [Fact]
        public void CalculateAttack_BreakdownAddsUpToTotalDamage()
        {
            var calculator = new DamageCalculator();
            string text = calculator.CalculateAttack(Mon(10, 0, 0, 0), Mon(0, 0, 12, 0), new Move(6, 1.5, false, false, false));

            // The rolls are random, so the regex captures them instead of fixing them. For
            // example, rolls 3 and 5 give 16, then 16+10-12 = 14, then floor(14*1.5) = 21, and 21
            // must also be TotalDamage.
            var m = Regex.Match(text, @"^2d6\+8: \((\d+)\+(\d+)\)\+8 = (\d+)\+10-12 = (\d+)\*1\.5 = (\d+)$");
            Assert.True(m.Success, text);
            int[] rolls = { int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value) };
            Assert.All(rolls, r => Assert.InRange(r, 1, 6));
            int rolled = rolls.Sum() + 8;
            // Even the lowest rolls give 2+8+10-12 = 8, so the floor of one never applies in this
            // test.
            int afterDefense = Math.Max(1, rolled + 10 - 12);
            Assert.Equal(rolled, int.Parse(m.Groups[3].Value));
            Assert.Equal(afterDefense, int.Parse(m.Groups[4].Value));
            Assert.Equal((int)Math.Floor(afterDefense * 1.5), int.Parse(m.Groups[5].Value));
            Assert.Equal(int.Parse(m.Groups[5].Value), calculator.TotalDamage);
        }

        [Theory]
        [InlineData(true, "+3-4 = ")]
        [InlineData(false, "+1-2 = ")]
        public void CalculateAttack_SpecialFlagPicksStats(bool special, string expected)
        {
            // The attacker's 1 and 3 and the defender's 2 and 4 are all different, so "+3-4" shows
            // the special pair was used and "+1-2" the physical one.
            string text = new DamageCalculator().CalculateAttack(Mon(1, 3, 0, 0), Mon(0, 0, 2, 4), new Move(1, 1, special, false, false));
            Assert.Contains(expected, text);
        }

        [Theory]
        [InlineData(false, false, "2d6+8: ")]
        [InlineData(true, false, "2d8+10: ")]
        [InlineData(false, true, "4d6+8: ")]
        public void CalculateAttack_StabRaisesDamageBaseAndCriticalDoublesDice(bool stab, bool critical, string head)
        {
            // With damage base 6, STAB gives the 2d8+10 row, and a critical doubles the dice to
            // 4d6 while keeping +8.
            string text = new DamageCalculator().CalculateAttack(Mon(0, 0, 0, 0), Mon(0, 0, 0, 0), new Move(6, 1, false, stab, critical));
            Assert.StartsWith(head, text);
        }

        [Theory]
        [InlineData(1.0, 1)]
        [InlineData(0.0, 0)]
        public void CalculateAttack_FloorOfOneComesBeforeEffectiveness(double effectiveness, int expected)
        {
            var calculator = new DamageCalculator();
            // Defense 1000 pushes the sum far below one, which is floored to 1. Effectiveness 0
            // then still gives 0, which shows the multiplier comes after the floor.
            calculator.CalculateAttack(Mon(0, 0, 0, 0), Mon(0, 0, 1000, 0), new Move(1, effectiveness, false, false, false));
            Assert.Equal(expected, calculator.TotalDamage);
        }

        [Theory]
        [InlineData(0, false)]
        [InlineData(29, false)]
        [InlineData(27, true)]
        public void CalculateAttack_DamageBaseOutsideTableThrows(int damageBase, bool stab)
        {
            // Assert.Throws matches the exact type, so a plain Exception is expected, not a
            // subclass.
            Assert.Throws<Exception>(() => new DamageCalculator().CalculateAttack(Mon(0, 0, 0, 0), Mon(0, 0, 0, 0), new Move(damageBase, 1, false, stab, false)));
        }
    }
}
