using UnityEngine;

namespace View
{
    /// <summary>
    /// Holds the world item prefab and the root new items go under; ItemInstaller binds it and no
    /// code spawns through it yet.
    /// </summary>
    public sealed class WorldItemPool
    {
        private readonly WorldItemView _prefab;
        private readonly Transform _root;

        public WorldItemPool(WorldItemView prefab, Transform root)
        {
            _prefab = prefab;
            _root = root;
        }
    }
}
