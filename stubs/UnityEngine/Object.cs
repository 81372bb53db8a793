// A plain stand-in for the Unity engine, which is not rebuilt here: its objects, components and
// frame loop, only as far as the game's scripts call them. Host is the engine's own side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static Object Live(Object o) => o is null || o.destroyed ? null : o;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Live(o) is not null;
        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Unlike Unity, children are not copied, and each component is a member-wise copy of
            // every field. A copy of a script that has started keeps started set and never gets
            // Start, and list or array fields are shared with the original.
            foreach (var c in original.components)
                copy.Add((Component)c.MemberwiseClone());
            Debug.Log(copy.name + " instantiated at " + position);
            return copy;
        }

        // Carried out at the end of the frame that reaches Time.time + t.
        public static void Destroy(GameObject obj, float t = 0) => Host.pending[obj] = Time.time + t;
        public static void DestroyImmediate(GameObject obj) => Host.Kill(obj, true);
        public static void DontDestroyOnLoad(GameObject obj) => obj.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        public readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
                Debug.Log(name + (value ? " shown" : " hidden"));
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            (c as MonoBehaviour)?.Call("Awake");
            return c;
        }

        /// <summary>
        /// Transform is kept apart from components, so GetComponent&lt;Transform&gt;() gives null
        /// here, unlike Unity.
        /// </summary>
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        // Unity promises no order among objects of one name; this gives the newest.
        public static GameObject Find(string name) => Host.objects.LastOrDefault(o => o.name == name && o.activeInHierarchy);

        // How a UI button, an event trigger or a physics contact reaches a script.
        public void SendMessage(string methodName, object value = null)
        {
            // A method that no script has is skipped silently, whereas Unity's SendMessage reports
            // an error by default.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public override string ToString() => gameObject.name;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Debug.Log(message);

        // Calls a method of this name, private ones too; a string argument is converted to its parameter's type.
        internal void Call(string method, object arg = null)
        {
            var m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null || destroyed)
                return;
            var p = m.GetParameters();
            var args = p.Length == 0 ? null : new[] { arg is string s ? Convert.ChangeType(s, p[0].ParameterType, CultureInfo.InvariantCulture) : arg };
            m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    // A child's world position is its parent's plus its local offset scaled by the parent's localScale.
    public class Transform : Component
    {
        Vector3 local;
        Transform _parent;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Parent rotation is ignored here, unlike Unity, where it also turns the child's offset.
        /// </summary>
        public Vector3 position
        {
            get
            {
                if (_parent == null)
                    return local;
                Vector3 p = _parent.position, s = _parent.localScale;
                return new Vector3(p.x + local.x * s.x, p.y + local.y * s.y, p.z + local.z * s.z);
            }
            set
            {
                if (_parent == null)
                {
                    local = value;
                    return;
                }
                Vector3 p = _parent.position, s = _parent.localScale;
                local = new Vector3((value.x - p.x) / s.x, (value.y - p.y) / s.y, (value.z - p.z) / s.z);
            }
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                var p = position;
                _parent = value;
                position = p;
            }
        }
    }

    // The engine's side: the live objects, the frame loop and the reset between runs.
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<GameObject, float> pending = new Dictionary<GameObject, float>();

        internal static List<T> All<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Step(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            var behaviours = All<MonoBehaviour>();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Run(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                // Unity runs FixedUpdate on its own fixed timestep, as often as that time has
                // passed; here it runs once a frame with the frame's deltaTime.
                behaviours.ForEach(b => Run(b, "FixedUpdate"));
                foreach (var r in All<Rigidbody2D>())
                    r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
            }
            behaviours.ForEach(b => Run(b, "Update"));
            foreach (var g in pending.Where(p => p.Value <= Time.time).Select(p => p.Key).ToList())
            {
                pending.Remove(g);
                Kill(g, true);
            }
            Input.keys.Clear();
        }

        // As in Unity, a script that throws is logged and the others run on.
        static void Run(MonoBehaviour b, string method)
        {
            try
            {
                b.Call(method);
            }
            catch (Exception e)
            {
                Debug.Log($"{e.GetType().Name} in {b.GetType().Name}.{method}: {e.Message}");
            }
        }

        // Removes an object with its components and children.
        internal static void Kill(GameObject g, bool log)
        {
            if (g.destroyed)
                return;
            g.destroyed = g.transform.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            if (log)
                Debug.Log(g.name + " destroyed");
            foreach (var child in objects.Where(o => ReferenceEquals(o.transform.parent, g.transform)).ToList())
                Kill(child, log);
        }

        public static void Reset()
        {
            objects.ToList().ForEach(g => Kill(g, false));
            pending.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = AudioListener.volume = 1;
            Input.keys.Clear();
            Input.axes.Clear();
            Debug.logged.Clear();
            AndroidJavaObject.calls.Clear();
            Application.quit = false;
        }
    }
}
