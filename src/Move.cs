/*
 * Holds the inputs DamageCalculator reads for one attack: the damage-base table row, the
 * effectiveness multiplier, and the special, STAB and critical flags.
 */
namespace PokemonTTRPG_Lib
{
    public class Move
    {
        public int DamageBase { get; set; }
        public bool STAB_Bonus { get; set; }
        public double Effectiveness { get; set; }
        public bool SpecialAttack { get; set; }
        public bool Critical { get; set; }

        /// <summary>
        /// The parameter order differs from the property order: effectiveness and specialAttack
        /// come before stabBonus.
        /// </summary>
        public Move(int damageBase, double effectiveness, bool specialAttack, bool stabBonus, bool critical)
        {
            DamageBase = damageBase;
            Effectiveness = effectiveness;
            STAB_Bonus = stabBonus;
            SpecialAttack = specialAttack;
            Critical = critical;
        }
    }
}
