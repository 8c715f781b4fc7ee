// Small working replacement for Zenject's DiContainer and its fluent binding chain, written from the calls in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public sealed class DiContainer
    {
        private const BindingFlags Declared =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly List<ConcreteBinder> _bindings = new List<ConcreteBinder>();

        /// <summary>AsSingle instances built by the container, one per concrete type.</summary>
        private readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();

        public ConcreteBinder Bind<TContract>() => Add(typeof(TContract), typeof(TContract));

        public ConcreteBinder BindInstance<TContract>(TContract instance) =>
            Bind<TContract>().FromInstance(instance);

        public ConcreteBinder BindInterfacesTo<TConcrete>() =>
            Add(typeof(TConcrete), typeof(TConcrete).GetInterfaces());

        public ConcreteBinder BindInterfacesAndSelfTo<TConcrete>() =>
            Add(typeof(TConcrete), typeof(TConcrete).GetInterfaces().Append(typeof(TConcrete)).ToArray());

        public TContract Resolve<TContract>() => (TContract)Resolve(typeof(TContract));

        public List<TContract> ResolveAll<TContract>() => Matches(typeof(TContract)).Cast<TContract>().ToList();

        public void Inject(object instance) => Inject(instance, new List<object>());

        /// <summary>
        /// Clones the prefab with its root inactive, injects every MonoBehaviour of the clone, then
        /// activates it, so Awake already sees the injected members.
        /// </summary>
        public T InstantiatePrefabForComponent<T>(Object prefab, Transform parent = null) =>
            (T)(object)InstantiatePrefab(prefab, parent, typeof(T));

        internal void ResolveNonLazy()
        {
            foreach (ConcreteBinder binding in _bindings.Where(b => b.IsNonLazy).ToList())
            {
                Provide(binding);
            }
        }

        private ConcreteBinder Add(Type concrete, params Type[] contracts)
        {
            var binding = new ConcreteBinder(concrete, contracts);
            _bindings.Add(binding);
            return binding;
        }

        private List<object> Matches(Type contract) =>
            _bindings.Where(b => b.Contracts.Contains(contract)).ToList().SelectMany(Provide).ToList();

        private object Resolve(Type type)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)
                && !_bindings.Any(b => b.Contracts.Contains(type)))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in Matches(type.GetGenericArguments()[0]))
                {
                    list.Add(item);
                }
                return list;
            }

            List<object> found = Matches(type);
            if (found.Count != 1)
            {
                // Failures throw InvalidOperationException here, where Zenject throws its own
                // ZenjectException.
                throw new InvalidOperationException(found.Count == 0
                    ? $"Unable to resolve '{type}': nothing is bound to it."
                    : $"Unable to resolve '{type}': {found.Count} matches where one was expected.");
            }
            return found[0];
        }

        private List<object> Provide(ConcreteBinder binding)
        {
            if (binding.Results != null)
            {
                return binding.Results;
            }

            List<object> results;
            switch (binding.From)
            {
                case ConcreteBinder.Source.Instance:
                    results = new List<object> { binding.Instance };
                    break;
                case ConcreteBinder.Source.Resolve:
                    results = new List<object> { Resolve(binding.Concrete) };
                    break;
                case ConcreteBinder.Source.ComponentInHierarchy:
                case ConcreteBinder.Source.ComponentsInHierarchy:
                    results = Object.FindObjectsOfType<Component>(true)
                        .Where(binding.Concrete.IsInstanceOfType).Cast<object>().ToList();
                    if (binding.From == ConcreteBinder.Source.ComponentInHierarchy)
                    {
                        if (results.Count == 0)
                        {
                            throw new InvalidOperationException(
                                $"Unable to resolve '{binding.Concrete}': no such component in the scene.");
                        }
                        results.RemoveRange(1, results.Count - 1);
                    }
                    break;
                case ConcreteBinder.Source.NewPrefab:
                    results = new List<object>
                    {
                        InstantiatePrefab((Object)binding.Instance, null, binding.Concrete)
                    };
                    break;
                default:
                    if (!binding.Single || !_singles.TryGetValue(binding.Concrete, out object instance))
                    {
                        // There is no cycle check: a type that needs itself, directly or through
                        // other bindings, recurses here until the stack overflows, where Zenject
                        // reports the circular dependency.
                        instance = Construct(binding.Concrete, binding.Arguments);
                        if (binding.Single)
                        {
                            _singles[binding.Concrete] = instance;
                        }
                    }
                    results = new List<object> { instance };
                    break;
            }

            if (binding.Single || binding.Cached)
            {
                binding.Results = results;
            }
            return results;
        }

        private object Construct(Type type, object[] arguments)
        {
            ConstructorInfo[] constructors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.Where(c => c.IsPublic).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault()
                ?? throw new InvalidOperationException($"'{type}' has no public constructor to inject.");

            var unused = new List<object>(arguments);
            object instance = constructor.Invoke(BindingFlags.DoNotWrapExceptions, null, Arguments(constructor, unused), null);
            Inject(instance, unused);
            return instance;
        }

        /// <summary>[Inject] fields and properties, then [Inject] methods, base classes first.</summary>
        private void Inject(object instance, List<object> unused)
        {
            var chain = new List<Type>();
            for (Type type = instance.GetType(); type != null; type = type.BaseType)
            {
                chain.Insert(0, type);
            }

            foreach (Type type in chain)
            {
                foreach (FieldInfo field in type.GetFields(Declared).Where(f => f.IsDefined(typeof(InjectAttribute))))
                {
                    field.SetValue(instance, Argument(field.FieldType, unused));
                }
                foreach (PropertyInfo property in type.GetProperties(Declared).Where(p => p.IsDefined(typeof(InjectAttribute))))
                {
                    property.SetValue(instance, Argument(property.PropertyType, unused));
                }
            }

            foreach (Type type in chain)
            {
                foreach (MethodInfo method in type.GetMethods(Declared).Where(m => m.IsDefined(typeof(InjectAttribute))))
                {
                    method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, Arguments(method, unused), null);
                }
            }
        }

        private object[] Arguments(MethodBase method, List<object> unused) =>
            method.GetParameters().Select(p => Argument(p.ParameterType, unused)).ToArray();

        /// <summary>A WithArguments value of a fitting type first, each used once; else the container.</summary>
        private object Argument(Type type, List<object> unused)
        {
            int index = unused.FindIndex(type.IsInstanceOfType);
            if (index < 0)
            {
                return Resolve(type);
            }

            object argument = unused[index];
            unused.RemoveAt(index);
            return argument;
        }

        private Component InstantiatePrefab(Object prefab, Transform parent, Type componentType)
        {
            GameObject source = prefab as GameObject ?? ((Component)prefab).gameObject;
            bool wasActive = source.activeSelf;

            source.SetActive(false);
            GameObject clone = parent != null ? Object.Instantiate(source, parent) : Object.Instantiate(source);
            source.SetActive(wasActive);

            Component[] parts = clone.GetComponentsInChildren<Component>(true);
            foreach (MonoBehaviour behaviour in parts.OfType<MonoBehaviour>())
            {
                Inject(behaviour);
            }

            clone.SetActive(wasActive);

            return parts.Where(componentType.IsInstanceOfType).OrderBy(c => c.gameObject != clone).FirstOrDefault()
                ?? throw new InvalidOperationException($"Prefab '{source.name}' has no '{componentType}' component.");
        }
    }

    /// <summary>One binding: its contracts, where instances come from and how long they are kept.</summary>
    public sealed class ConcreteBinder
    {
        internal enum Source { New, Instance, Resolve, ComponentInHierarchy, ComponentsInHierarchy, NewPrefab }

        internal readonly Type[] Contracts;
        internal Type Concrete;
        internal Source From;
        internal object Instance;
        internal object[] Arguments = Array.Empty<object>();
        internal bool Single;
        internal bool Cached;
        internal bool IsNonLazy;
        internal List<object> Results;

        internal ConcreteBinder(Type concrete, Type[] contracts)
        {
            Concrete = concrete;
            Contracts = contracts;
        }

        public ConcreteBinder To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public ConcreteBinder FromInstance(object instance)
        {
            Instance = instance;
            return Use(Source.Instance);
        }

        public ConcreteBinder FromResolve() => Use(Source.Resolve);

        public ConcreteBinder FromComponentInHierarchy() => Use(Source.ComponentInHierarchy);

        public ConcreteBinder FromComponentsInHierarchy() => Use(Source.ComponentsInHierarchy);

        public ConcreteBinder FromComponentInNewPrefab(Object prefab)
        {
            Instance = prefab;
            return Use(Source.NewPrefab);
        }

        public ConcreteBinder AsSingle()
        {
            Single = true;
            return this;
        }

        public ConcreteBinder AsCached()
        {
            Cached = true;
            return this;
        }

        public ConcreteBinder WithArguments(params object[] arguments)
        {
            Arguments = arguments;
            return this;
        }

        public ConcreteBinder NonLazy()
        {
            IsNonLazy = true;
            return this;
        }

        private ConcreteBinder Use(Source source)
        {
            From = source;
            return this;
        }
    }
}
