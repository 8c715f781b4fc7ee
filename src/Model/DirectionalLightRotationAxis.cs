namespace Model
{
    /// <summary>
    /// Separate from Config.DirectionalLightRotationAxis despite matching members.
    /// </summary>
    public enum DirectionalLightRotationAxis
    {
        X,
        Y,
        Z,
    }
}
