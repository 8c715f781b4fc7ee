/*
 * Every playable sound: menu, day and night music, three ground and three water footsteps, and UI,
 * item, combat and ending tracks.
 */
namespace Model
{
    public enum SoundType           //사운드 목록 
    {
        /// <summary>
        /// Members are numbered from 0 in order, and Unity stores enum fields as integers, so
        /// inserting a member above others shifts their stored values.
        /// </summary>
        MainMenuBackgroundMusic,
        DayBackgroundMusic,
        NightBackgroundMusic,
        StepOne,
        StepTwo,
        StepThree,
        StepWaterOne,
        StepWaterTwo,
        StepWaterThree,
        HungerLow,
        HungerUp,
        ButtonClick,
        ButtonHover,
        ItemPickUp,
        TakeEnemyDamage,
        SelectItemInMiniInventory,
        OpenInventory,
        CloseInventory,
        Eat,
        Drink,
        ItemCraft,
        CharacterAttack,
        OpenCrafting,
        CloseCrafting,
        TakeItemInInventory,
        ItemDelete,
        TakeHeartDamage,
        DayBackgroundFightMusic,
        NightBackgroundFightMusic,
        HoverCard,
        ClickCard,
        EndFight,
        DayWinBackgroundMusic,
        NightWinBackgroundMusic,
        NeutralWinBackgroundMusic,
        DefeatBackgroundMusic,
    }
}
