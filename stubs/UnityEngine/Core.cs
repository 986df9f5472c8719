// Stand-in for the Unity engine (UnityEngine.dll), which cannot be had here: objects, components,
// the hierarchy and the frame loop, with only the members the game's scripts call. Engine is the
// host's side: it runs one frame at a time, as the player loop would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name; }

        /// <summary>The first component of the type on an active object.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() where T : class { return gameObject.GetComponents<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<RectTransform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : class { return components.OfType<T>().ToArray(); }

        public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }

        /// <summary>Adds the [RequireComponent] types first; Awake runs now if the object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (!components.Any(r.m_Type0.IsInstanceOfType)) AddComponent(r.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type);
            c.name = name;
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Engine.loading && c is MonoBehaviour m) Engine.Awake(m);
            return c;
        }

        /// <summary>Becoming active wakes the components that never woke and resets animators to their default state.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy && !Engine.loading) Engine.Activated(this);
        }

        /// <summary>Calls the named method, with the value if it takes one, on every component.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray()) Engine.Call(c, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public void SetParent(Transform value)
        {
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = value;
            if (value != null) value.children.Add(this);
        }

        /// <summary>Finds by a '/' path below this transform; ".." steps up to the parent.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/')) {
                t = part == ".." ? t.parent : t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>The host's side of the engine: the objects, the frame loop, levels and input.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        private static string pendingLevel;
        private static bool inFrame;
        internal static bool loading;

        internal static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed); }

        /// <summary>Every live component of the type, in creation order, active or not.</summary>
        public static IEnumerable<T> All<T>() where T : class { return Live().SelectMany(g => g.components).OfType<T>(); }

        /// <summary>The builder that creates a level's objects, run by Application.LoadLevel.</summary>
        public static void RegisterLevel(string name, Action builder) { levels[name] = builder; }

        internal static void LoadLevel(string name)
        {
            if (inFrame) { pendingLevel = name; return; }
            Clear();
            Application.loadedLevelName = name;
            // As a scene loads, Awake waits until every object of the level stands.
            loading = true;
            levels[name]();
            loading = false;
            foreach (var g in Live().Where(g => g.activeInHierarchy).ToList()) Activated(g);
        }

        /// <summary>Destroys every object, as leaving a level does.</summary>
        public static void Clear()
        {
            foreach (var g in objects) {
                g.destroyed = true;
                foreach (var c in g.components) c.destroyed = true;
            }
            objects.Clear();
        }

        /// <summary>One frame: Start where due, FixedUpdate, Update, then animators and audio advance.</summary>
        public static void RunFrame(float deltaTime)
        {
            inFrame = true;
            Time.deltaTime = Time.fixedDeltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = All<MonoBehaviour>().ToList();
            foreach (var b in behaviours) {
                if (b.isActiveAndEnabled && !b.started && !b.destroyed) { b.started = true; Call(b, "Start", null); }
            }
            foreach (var b in behaviours) {
                if (b.isActiveAndEnabled && b.started && !b.destroyed) Call(b, "FixedUpdate", null);
            }
            foreach (var b in behaviours) {
                if (b.isActiveAndEnabled && b.started && !b.destroyed) Call(b, "Update", null);
            }
            foreach (var a in All<Animator>().ToList()) {
                if (a.isActiveAndEnabled) a.Advance(deltaTime);
            }
            foreach (var s in All<AudioSource>()) s.Advance(deltaTime);
            Input.EndFrame();
            inFrame = false;
            if (pendingLevel != null) {
                var name = pendingLevel;
                pendingLevel = null;
                LoadLevel(name);
            }
        }

        internal static void Awake(MonoBehaviour m)
        {
            if (m.awoken) return;
            m.awoken = true;
            Call(m, "Awake", null);
        }

        internal static void Activated(GameObject g)
        {
            foreach (var c in g.components.ToArray()) {
                if (c is MonoBehaviour m) Awake(m);
                if (c is Animator a) a.ResetState();
            }
            foreach (var child in g.transform.children.ToArray()) {
                if (child.gameObject.activeSelf) Activated(child.gameObject);
            }
        }

        /// <summary>Calls a method by name, public or not, with no argument or the given one; returns false if there is none.</summary>
        internal static bool Call(object target, string method, object value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = target.GetType(); t != null; t = t.BaseType) {
                foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly)) {
                    if (m.Name != method || m.GetParameters().Length > 1) continue;
                    if (m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) continue;
                    try {
                        m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
                    } catch (TargetInvocationException e) {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>Sets the pointer for this frame; down and up last one frame each.</summary>
        public static void Mouse(float x, float y, bool down, bool up)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown |= down;
            Input.mouseUp |= up;
        }

        /// <summary>A key held from now; it is down on the next frame only.</summary>
        public static void KeyDown(KeyCode key)
        {
            Input.keysDown.Add(key);
            Input.keysHeld.Add(key);
        }

        public static void KeyUp(KeyCode key) { Input.keysHeld.Remove(key); }
    }
}
