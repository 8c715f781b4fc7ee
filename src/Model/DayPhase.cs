/*
 * Time of day phase; Day is the default value, 0.
 */
namespace Model
{
    public enum DayPhase
    {
        Day,
        Night,
    }
}
