/*
 * Damage receiver that also reports its player form and whether it is alive.
 */
namespace Model
{
    public interface ICombatTarget
    {
        PlayerForm Form { get; }
        bool IsAlive { get; }

        void TakeDamage(DamageData damage);
    }
}
