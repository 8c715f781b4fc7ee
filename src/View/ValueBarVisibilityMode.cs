/*
 * When a value bar is shown: always, or hidden when full, when empty, or both.
 */
namespace View
{
    public enum ValueBarVisibilityMode
    {
        Always,
        HideWhenFull,
        HideWhenEmpty,
        HideWhenFullOrEmpty,
    }
}
