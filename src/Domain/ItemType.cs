/*
 * Item kinds, most of them paired as Light and Dark variants of one item. Unity stores enum fields
 * as integers, so inserting a member shifts every later value.
 */
namespace Domain
{
    public enum ItemType
    {
        StoneLight,
        StoneDark,
        FishLight,
        FishDark,
        FlowerLight,
        FlowerDark,
        BerryLight,
        BerryDark,
        BerryTeaLight,
        BerryTeaDark,
        WebLight,
        WebDark,
        StickLight,
        StickDark,
        MushroomLight,
        MushroomDark,
        /// <summary>
        /// Weapons break the alternating pattern: three Light tiers come before three Dark ones.
        /// </summary>
        WeaponLightOne,
        WeaponLightTwo,
        WeaponLightThree,
        WeaponDarkOne,
        WeaponDarkTwo,
        WeaponDarkThree,
        SpeedPotionLight,
        SpeedPotionDark,
        AttackSpeedPotionLight,
        AttackSpeedPotionDark,
        ArmorLight,
        ArmorDark,
        WallLight,
        WallDark,
        FishKebabLight,
        FishKebabDark,
        HealthPotionLight,
        HealthPotionDark,
    }
}
