/*
 * Kinds of item effects.
 */
namespace Domain
{
    public enum ItemEffectType
    {
        RestoreHunger,
        IncreaseMoveSpeed,
        IncreaseAttackSpeed,
        IncreaseHeartMaxHealth,
        RestoreHeartHealth,
        AddHeartArmor,
        AddHeartFence,
        /// <summary>
        /// Eat is an alias with the same value as RestoreHunger, 0.
        /// </summary>
        Eat = RestoreHunger,
    }
}
