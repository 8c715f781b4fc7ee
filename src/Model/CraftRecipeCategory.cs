/*
 * Categories a craft recipe is grouped under; Protection is the default, 0.
 */
namespace Model
{
    public enum CraftRecipeCategory
    {
        Protection,
        Power,
        Recovery,
        Weapon,
    }
}
