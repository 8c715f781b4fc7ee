/*
 * Kinds of objects wind affects: tree, grass or bush.
 */
namespace Model
{
    public enum WindTargetType
    {
        Tree,
        Grass,
        Bush,
    }
}
