/*
 * Which side of the dialogue a portrait is shown on.
 */
namespace Domain
{
    public enum DialoguePortraitSide
    {
        Left,
        Right,
    }
}
