// Stand-in for Zenject, not Zenject's code: a small container written from its callers in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    /// <summary>
    /// Here only fields and methods can carry [Inject], and there is no Optional flag. Zenject also
    /// injects properties and constructors, and lets an injection be marked optional.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    public abstract class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public abstract void InstallBindings();
    }

    public abstract class Binding
    {
        internal Type type;
        internal object id, instance;
        internal bool single, nonLazy;
        internal Func<object> provide;
    }

    public class Binder<T> : Binding
    {
        readonly DiContainer _container;

        internal Binder(DiContainer container)
        {
            _container = container;
            type = typeof(T);
        }

        public Binder<T> WithId(object id) { this.id = id; return this; }
        public Binder<T> FromInstance(T instance) { provide = () => instance; return this; }
        public Binder<T> FromComponentOn(GameObject gameObject) { provide = () => gameObject.GetComponent<T>(); return this; }

        public Binder<T> FromResolveGetter<TObj>(Func<TObj, T> method)
        {
            provide = () => method((TObj)_container.Resolve(typeof(TObj), null));
            return this;
        }

        public Binder<T> FromComponentInNewPrefab(Object prefab)
        {
            provide = () => _container.InstantiatePrefab<T>(this, prefab as GameObject ?? ((Component)prefab).gameObject);
            return this;
        }

        public Binder<T> AsSingle() { single = true; return this; }
        public void NonLazy() => nonLazy = true;
    }

    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly List<Binding> _bindings = new();
        readonly HashSet<object> _injected = new(ReferenceEqualityComparer.Instance);

        public Binder<T> Bind<T>()
        {
            var binding = new Binder<T>(this);
            _bindings.Add(binding);
            return binding;
        }

        /// <summary>
        /// Fills [Inject] fields, then calls [Inject] methods, base classes first; once an object.
        /// </summary>
        internal void Inject(object target)
        {
            if (!_injected.Add(target))
                return;
            var types = new List<Type>();
            for (var type = target.GetType(); type != null; type = type.BaseType)
                types.Insert(0, type);
            foreach (var field in types.SelectMany(t => t.GetFields(Members)))
                if (field.GetCustomAttribute<InjectAttribute>() is { } inject)
                    field.SetValue(target, Resolve(field.FieldType, inject.Id));
            foreach (var method in types.SelectMany(t => t.GetMethods(Members)).Where(m => m.IsDefined(typeof(InjectAttribute))))
                method.Invoke(target, method.GetParameters().Select(p => Resolve(p.ParameterType, null)).ToArray());
        }

        internal void ResolveNonLazy()
        {
            foreach (var binding in _bindings.Where(b => b.nonLazy).ToArray())
                Resolve(binding.type, binding.id);
        }

        /// <summary>
        /// The instance is made inactive and injected before it is activated, so its behaviours'
        /// OnEnable see their injections; an AsSingle one is kept before it is injected, so two
        /// bindings that inject each other resolve to one pair.
        /// </summary>
        internal object InstantiatePrefab<T>(Binding binding, GameObject prefab)
        {
            bool active = prefab.activeSelf;
            prefab.SetActive(false);
            var copy = Object.Instantiate(prefab);
            prefab.SetActive(active);
            object result = copy.GetComponentsInChildren<T>(true).First();
            if (binding.single)
                binding.instance = result;
            foreach (var behaviour in copy.GetComponentsInChildren<MonoBehaviour>(true))
                Inject(behaviour);
            copy.SetActive(active);
            return result;
        }

        internal object Resolve(Type type, object id)
        {
            // When several bindings share a type and ID, this stub takes the first one added,
            // where Zenject throws because it found more than one match. When nothing matches,
            // this stub throws InvalidOperationException, where Zenject throws its own
            // ZenjectException.
            var binding = _bindings.FirstOrDefault(b => b.type == type && Equals(b.id, id))
                ?? throw new InvalidOperationException($"Unable to resolve {type.Name}{(id == null ? "" : $" with ID {id}")}");
            if (binding.instance != null)
                return binding.instance;
            var result = binding.provide();
            if (binding.single)
                binding.instance = result;
            return result;
        }
    }

    /// <summary>
    /// Runs the installers, resolves the NonLazy bindings, then injects the behaviours that the
    /// scene held, all before the scene starts.
    /// </summary>
    public static class SceneContext
    {
        public static DiContainer Run(params MonoInstaller[] installers)
        {
            var container = new DiContainer();
            var sceneBehaviours = Player.Roots.SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(true)).ToArray();
            foreach (var installer in installers)
            {
                installer.Container = container;
                installer.InstallBindings();
            }
            container.ResolveNonLazy();
            foreach (var behaviour in sceneBehaviours)
                container.Inject(behaviour);
            return container;
        }
    }
}
