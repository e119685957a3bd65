// Stand-in for the Unity engine, not the engine: objects, components, transforms, coroutines, and
// the player loop that the host side (the example, the tests) drives frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // A destroyed object compares equal to null, as in the engine.
        static object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        // Takes effect at the end of the frame.
        public static void Destroy(GameObject obj) => PlayerLoop.pending.Add(obj);

        // Copies the object, its children and its components; a field that points at a part of the
        // original points at the copy's part.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Copy(original, parent, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<MonoBehaviour>())
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object && map.TryGetValue(v, out object mapped)) f.SetValue(c, mapped);
                        else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                        {
                            var arr = (Array)a.Clone();
                            for (int i = 0; i < arr.Length; i++)
                                if (arr.GetValue(i) is object e && map.TryGetValue(e, out object m)) arr.SetValue(m, i);
                            f.SetValue(c, arr);
                        }
                    }
            return copy;
        }

        static GameObject Copy(GameObject o, Transform parent, Dictionary<object, object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag };
            g.SetActive(o.activeSelf);
            map[o] = g;
            map[o.transform] = g.transform;
            g.transform.parent = parent;
            g.transform.position = o.transform.position;
            g.transform.rotation = o.transform.rotation;
            g.transform.localScale = o.transform.localScale;
            foreach (Component c in o.components.Where(c => c is not Transform))
            {
                Component k = c.Copy();
                k.gameObject = g;
                g.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in o.transform.children) Copy(child.gameObject, g.transform, map);
            return g;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        // Host side: an asset such as a prefab, made outside the scene; it never runs.
        public bool isPrefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        internal bool inScene => transform.parent == null ? !isPrefab && !destroyed : transform.parent.gameObject.inScene;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Deactivating calls no OnDisable here, unlike Unity; when the object comes back,
            // OnEnable runs on the next frame rather than at once.
            activeSelf = value;
            if (!value) PlayerLoop.Sleep();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => PlayerLoop.Live().FirstOrDefault(g => g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool on = true;
        // Start has run; OnEnable has run since the behaviour last went live.
        internal bool started, enabledSeen;
        public bool enabled
        {
            get => on;
            set { on = value; if (!value) PlayerLoop.Sleep(); }
        }
        internal bool live => on && !destroyed && gameObject.inScene && gameObject.activeInHierarchy;
        internal override Component Copy()
        {
            var b = (Behaviour)base.Copy();
            b.started = b.enabledSeen = false;
            return b;
        }
    }

    public class Coroutine { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            PlayerLoop.Start(this, routine);
            return new Coroutine();
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)PlayerLoop.Method(GetType(), methodName).Invoke(this, null));
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        // Positions are flat: world and local are the same.
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public Transform parent
        {
            get => up;
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) =>
            rotation = relativeTo == Space.Self ? rotation * Quaternion.Euler(eulers) : Quaternion.Euler(eulers) * rotation;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> pending = new HashSet<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;

        class Routine { public MonoBehaviour owner; public IEnumerator body; public float until; public int frame; }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.inScene && g.activeInHierarchy);

        internal static MethodInfo Method(Type t, string name, params Type[] args) =>
            t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);

        // The engine finds the lifecycle methods by name, private ones too.
        internal static void Call(MonoBehaviour b, string name, params object[] args) =>
            Method(b.GetType(), name, args.Select(a => a.GetType()).ToArray())?.Invoke(b, args);

        // Host side: one frame of dt seconds.
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            frame++;
            foreach (MonoBehaviour b in Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!b.live) continue;
                // Awake is never called here and OnEnable waits for the next frame, unlike Unity,
                // which calls both as soon as an active behaviour is added or instantiated.
                if (!b.enabledSeen) { b.enabledSeen = true; Call(b, "OnEnable"); }
                if (!b.started) { b.started = true; Call(b, "Start"); }
                if (b.live) Call(b, "Update");
            }
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && r.frame < frame && r.until <= Time.time) Step(r);
            Physics2D.Simulate(dt);
            foreach (GameObject g in pending.ToList()) Kill(g);
            pending.Clear();
        }

        // Host side: seconds of frames at 60 a second.
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame(1f / 60);
        }

        // Host side: an empty world at time 0, for a test of its own.
        public static void Reset()
        {
            Clear();
            Time.time = Time.deltaTime = 0;
            frame = 0;
            Application.quitAsked = false;
            Monetization.Monetization.initialized = false;
            Advertisements.Advertisement.Banner.isLoaded = Advertisements.Advertisement.Banner.showing = false;
            Physics2D.ignored.Clear();
            Physics2D.touching.Clear();
        }

        internal static void Clear()
        {
            foreach (GameObject g in objects.ToList()) Kill(g);
            routines.Clear();
            pending.Clear();
        }

        static void Kill(GameObject g)
        {
            foreach (Transform child in g.transform.children.ToList()) Kill(child.gameObject);
            // Destroying calls no OnDisable or OnDestroy here, unlike Unity, which calls both on
            // each script of a destroyed object.
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            g.transform.parent = null;
            objects.Remove(g);
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            r.frame = frame;
            if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || !r.body.MoveNext()) routines.Remove(r);
            else r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // A deactivated object's behaviours get OnEnable again when they come back, and its
        // coroutines end.
        internal static void Sleep()
        {
            foreach (Behaviour b in objects.SelectMany(g => g.components.OfType<Behaviour>())) b.enabledSeen &= b.live;
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type type) { } }
}
