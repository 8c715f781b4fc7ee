/*
 * Player form, Light or Dark; Light is the default value.
 */
namespace Model
{
    public enum PlayerForm
    {
        Light,
        Dark,
    }
}
