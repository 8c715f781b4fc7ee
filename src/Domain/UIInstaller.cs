/*
 * Installer that binds nothing, since InstallBindings is empty.
 */
using Zenject;

namespace Domain
{
    [System.Serializable]
    public sealed class UIInstaller : Installer
    {
        public override void InstallBindings()
        {
        }
    }
}
