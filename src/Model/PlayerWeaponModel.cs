namespace Model
{
    /// <summary>
    /// Bound by PlayerInstaller but read by nothing: the held weapon comes from the selected quick
    /// slot.
    /// </summary>
    public sealed class PlayerWeaponModel
    {
    }
}
