// Stand-in for the Unity engine, not Unity's code: a plain runtime with only the members that src/
// and the start program call. Player is the stand-in's own host: the scene's roots, the frame loop,
// coroutines and the lifecycle messages (Awake, OnEnable, OnDisable, Start, Update).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TextAreaAttribute : Attribute { }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>
        /// Copies the whole hierarchy with its components; references inside the copy point at the
        /// copy, others (assets, scene objects) stay. Serialized fields are copied, as Unity does.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copy = source.Copy(map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component component)
                    CopyFields(component, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent);
            return (T)map[original];
        }

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.transform.Detach();
                Player.Refresh(gameObject);
            }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(to, Clone(field.GetValue(from), map));
        }

        static object Clone(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: case string: case ValueType:
                    return value;
                case Object obj:
                    return map.GetValueOrDefault(obj, obj);
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                        copy.SetValue(Clone(array.GetValue(i), map), i);
                    return copy;
            }
            if (!value.GetType().IsDefined(typeof(SerializableAttribute), false))
                return value;
            var result = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, result, map);
            return result;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new();

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            Player.Roots.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        GameObject(string name, bool rect)
        {
            this.name = name;
            transform = Add(rect ? new RectTransform() : new Transform());
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent != null
            ? transform.parent.gameObject.activeInHierarchy
            : Player.Loaded && Player.Roots.Contains(this));

        public void SetActive(bool value)
        {
            activeSelf = value;
            Player.Refresh(this);
        }

        public Component AddComponent(Type type)
        {
            var component = Add((Component)Activator.CreateInstance(type, true));
            Player.Refresh(this);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => transform.Walk()
            .Where(g => includeInactive || g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<T>()).ToArray();

        T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal GameObject Copy(Dictionary<object, object> map)
        {
            var copy = new GameObject(name, transform is RectTransform) { activeSelf = activeSelf };
            map[this] = copy;
            foreach (var component in components)
                map[component] = component is Transform ? copy.transform : copy.Add((Component)Activator.CreateInstance(component.GetType(), true));
            foreach (Transform child in transform)
                child.gameObject.Copy(map).transform.Attach(copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new();
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);

        public void SetParent(Transform newParent)
        {
            Attach(newParent);
            Player.Refresh(gameObject);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal void Attach(Transform newParent)
        {
            Detach();
            parent = newParent;
            if (newParent != null)
                newParent.children.Add(this);
            else
                Player.Roots.Add(gameObject);
        }

        internal void Detach()
        {
            if (parent != null)
                parent.children.Remove(this);
            Player.Roots.Remove(gameObject);
            parent = null;
        }

        internal IEnumerable<GameObject> Walk() => children.ToList().SelectMany(c => c.Walk()).Prepend(gameObject);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class MonoBehaviour : Component
    {
        static readonly Dictionary<(Type, string), MethodInfo> Messages = new();
        internal bool awoken, live, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Player.Coroutines.Remove(routine);

        /// <summary>
        /// Calls a message method by name, private ones of base classes too, as the engine does;
        /// an exception is logged and the frame goes on.
        /// </summary>
        internal void Send(string message)
        {
            if (!Messages.TryGetValue((GetType(), message), out var method))
            {
                for (var type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                Messages[(GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    /// <summary>
    /// The stand-in's host: the scene's root objects, its loading and its frames.
    /// </summary>
    public static class Player
    {
        public static readonly List<GameObject> Roots = new();
        internal static readonly List<Coroutine> Coroutines = new();
        static int _frame;

        internal static bool Loaded { get; private set; }

        public static void Unload()
        {
            Roots.Clear();
            Coroutines.Clear();
            Loaded = false;
        }

        /// <summary>
        /// Starts the scene: Awake and OnEnable of every active behaviour.
        /// </summary>
        public static void Load()
        {
            Loaded = true;
            foreach (var root in Roots.ToArray())
                Refresh(root);
        }

        /// <summary>
        /// One frame: Start of new behaviours, Update of all, then the coroutines whose wait is over.
        /// </summary>
        public static void Frame()
        {
            _frame++;
            var behaviours = Roots.ToArray().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(false)).ToArray();
            foreach (var behaviour in behaviours.Where(b => b.live && !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            foreach (var behaviour in behaviours.Where(b => b.live))
                behaviour.Send("Update");
            foreach (var coroutine in Coroutines.ToArray())
                if (coroutine.frame < _frame && Coroutines.Contains(coroutine) && coroutine.owner.live
                    && !(coroutine.routine.Current is CustomYieldInstruction wait && wait.keepWaiting))
                    Step(coroutine);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.frame = _frame;
            if (!coroutine.routine.MoveNext())
                Coroutines.Remove(coroutine);
        }

        /// <summary>
        /// Brings the behaviours under this object in line with its activity: Awake once, then
        /// OnEnable when it becomes active in the hierarchy, OnDisable (and its coroutines stop)
        /// when it stops being so.
        /// </summary>
        internal static void Refresh(GameObject gameObject)
        {
            bool active = gameObject.activeInHierarchy;
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>().Where(b => b.live != active))
            {
                if (active && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
                behaviour.live = active;
                if (!active)
                    Coroutines.RemoveAll(c => c.owner == behaviour);
                behaviour.Send(active ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in gameObject.transform)
                Refresh(child.gameObject);
        }
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }

    public static class Application
    {
        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Console.WriteLine($"OpenURL: {url}");
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>The stand-in's record of the cursor last set; null is the system cursor.</summary>
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Cursor.texture = texture;
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    /// <summary>The host sets the held left button, the axes and the touches for the next frames.</summary>
    public static class Input
    {
        public static bool leftButtonHeld;
        public static readonly Dictionary<string, float> axes = new();
        public static readonly List<Touch> touches = new();

        public static int touchCount => touches.Count;
        public static bool GetMouseButton(int button) => button == 0 && leftButtonHeld;
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static Touch GetTouch(int index) => touches[index];
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;

        public static Camera main => Player.Roots.ToArray().SelectMany(r => r.GetComponentsInChildren<Camera>(false)).FirstOrDefault();
    }

    public class Canvas : Component
    {
        public Camera worldCamera;
    }

    /// <summary>
    /// Plays states by name; a state's events call the named method on the object's behaviours
    /// when it is played, as a clip's event does.
    /// </summary>
    public class Animator : Component
    {
        static readonly Dictionary<int, string> Names = new();
        public (string state, string function)[] events = { };

        public string state { get; private set; }

        public static int StringToHash(string name)
        {
            Names[name.GetHashCode()] = name;
            return name.GetHashCode();
        }

        public void Play(int stateNameHash) => Play(Names[stateNameHash]);

        public void Play(string stateName)
        {
            state = stateName;
            foreach (var e in events.Where(e => e.state == stateName))
                foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
                    behaviour.Send(e.function);
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Cubemap : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> _textures = new();

        public void SetTexture(string name, Texture value) => _textures[name] = value;
        public Texture GetTexture(string name) => _textures.GetValueOrDefault(name);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    /// <summary>The stand-in's bundle: the names of the assets it holds, one a line.</summary>
    public class AssetBundle : Object
    {
        internal string[] assets;

        public T LoadAsset<T>(string name) where T : Object, new() => assets.Contains(name) ? new T { name = name } : null;

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
