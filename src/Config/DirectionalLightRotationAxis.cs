/*
 * Names the axis, X, Y or Z, that a directional light rotates around.
 */
namespace Config
{
    public enum DirectionalLightRotationAxis
    {
        X,
        Y,
        Z,
    }
}
