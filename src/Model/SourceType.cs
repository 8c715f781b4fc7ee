/*
 * Source group, All or Sfx; All is the default.
 */
namespace Model
{
    public enum SourceType
    {
        All,
        Sfx,
    }
   
}
