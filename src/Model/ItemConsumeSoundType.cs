/*
 * Whether consuming an item sounds like eating or drinking.
 */
namespace Model
{
    public enum ItemConsumeSoundType
    {
        Eat,
        Drink,
    }
}
