/*
 * Message kinds looked up by MiniTalkMessageConfig.GetMessage; a type with no entry yields an
 * empty string.
 */
namespace Model
{
    public enum MiniTalkMessageType
    {
        CannotEatWrongPhaseFood,
        AteItem,
        WeaponCrafted,
        CannotUseWrongPhaseItem,
        CannotPlaceObject,
        HungerHungry,
        HungerStarving,
        AttackWithRightMouse,
    }
}
