using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace View
{
    /// <summary>
    /// Reuses despawned enemies; new ones are instantiated through the container, so their
    /// [Inject] members are filled.
    /// </summary>
    public sealed class EnemyPool
    {
        private readonly EnemyView _prefab;
        private readonly Transform _root;
        private readonly DiContainer _container;
        private readonly List<EnemyView> _free = new();

        public EnemyPool(EnemyView prefab, Transform root, DiContainer container)
        {
            _prefab = prefab;
            _root = root;
            _container = container;
        }

        public EnemyView Spawn(Vector3 position)
        {
            EnemyView view = null;

            // Destroyed views compare equal to null and are dropped.
            while (view == null && _free.Count > 0)
            {
                view = _free[_free.Count - 1];
                _free.RemoveAt(_free.Count - 1);
            }

            if (view == null)
            {
                view = _container.InstantiatePrefabForComponent<EnemyView>(_prefab, _root);
            }

            view.transform.position = position;
            return view;
        }

        public void Despawn(EnemyView view)
        {
            if (view == null)
                return;

            view.Despawn();

            if (!_free.Contains(view))
                _free.Add(view);
        }
    }
}
