// Stand-in for UnityEngine's GameObject, Component, Behaviour and MonoBehaviour, written from the calls in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> _components = new();
        [NonSerialized] private bool _activeSelf = true;
        [NonSerialized] internal bool KeepOnLoad, IsPrefab;

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform { get; private set; }


        public GameObject(string name, params Type[] components)
            : this(name, Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform))
        {
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            transform = (Transform)Attach(transformType);
            Host.Roots.Add(transform);
        }

        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !IsPrefab && !_destroyed;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.Required) == null) AddComponent(r.Required);
            var c = Attach(type);
            Host.Refresh(c);
            return c;
        }

        // Creates and attaches a component without sending it messages.
        internal Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            Host.Components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
                if (c is T t && !c._destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type) => _components.Find(c => type.IsInstanceOfType(c) && !c._destroyed);

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(true, includeInactive).ToArray();

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (var t = transform; t is not null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    var found = t.gameObject.GetComponent<T>();
                    if (found != null) return found;
                }
            return default;
        }

        private List<T> Collect<T>(bool children, bool includeInactive, List<T> into = null)
        {
            into ??= new List<T>();
            if (!children || includeInactive || activeInHierarchy)
            {
                foreach (var c in _components)
                    if (c is T t && !c._destroyed) into.Add(t);
                if (children)
                    foreach (var child in transform._children) child.gameObject.Collect(true, includeInactive, into);
            }
            return into;
        }

        /// <summary>Calls the method of that name (private ones too) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Unity's SendMessage, with its default RequireReceiver option, logs an error when no
            // component has the method. Here a missing method is skipped without a word, because
            // Host.Send returns as soon as it finds none.
            foreach (var c in _components.ToArray())
                if (!c._destroyed) Host.Send(c, methodName, value);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;
        [NonSerialized] internal bool _awoken, _enabledSent, _started;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        internal override Object NameOwner => _gameObject;
        internal virtual bool EnabledSelf => true;

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => _gameObject.GetComponentInParent<T>(includeInactive);

        /// <summary>What this component shows on the printed screen, or null.</summary>
        protected internal virtual string ScreenContent() => null;
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;
        internal override bool EnabledSelf => _enabled;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Host.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour { }
}
