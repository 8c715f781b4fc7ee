namespace Model
{
    public enum DirectionalLightRotationAxis
    {
        X,
        Y,
        Z,
    }
}
