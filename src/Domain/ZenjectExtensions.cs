/*
 * Lets plain Installer objects be installed by hand: the installer is injected, its bindings are
 * run, and the container is returned for chaining.
 */
using System.Runtime.CompilerServices;
using Zenject;

namespace Domain
{
    public static class ZenjectExtensions
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DiContainer Install(this DiContainer container, Installer installer)
        {
            // Inject must come first, because InstallBindings works through the container field
            // that this injection fills.
            container.Inject(installer);
            installer.InstallBindings();
            return container;
        }
    }
}
