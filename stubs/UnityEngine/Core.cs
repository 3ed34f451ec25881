// Stand-in for the Unity engine's core (UnityEngine): Object, GameObject, Component, MonoBehaviour,
// Transform, Time and the frame loop. Not the engine: a plain loop that calls the scripts' message
// methods in the engine's order, for a host that builds the scenes in code (example/). Nothing renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        [NonSerialized] internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only GameObjects can be copied in this stub: passing a component makes this cast
            // throw, unlike Unity, which clones a component together with its GameObject.
            GameObject copy = EngineLoop.Clone((GameObject)original);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineLoop.Wake(copy);
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction takes effect at once in this stub, so the object tests as null straight
            // away; Unity waits until the end of the current frame.
            if (obj is GameObject g) g.Kill(); else if (obj) obj.destroyed = true;
        }

        public static void Destroy(Object obj, float t) => EngineLoop.At(EngineLoop.now + t, obj, () => Destroy(obj));

        /// <summary>
        /// A component passed here makes the cast throw in this stub, unlike Unity, which keeps
        /// that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        [NonSerialized] internal bool active = true, prefab, kept;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, false) { }

        /// <summary>For the host: a prefab stays out of the scene until it is instantiated.</summary>
        public GameObject(string name, bool prefab)
        {
            this.name = name;
            this.prefab = prefab;
            Attach(new Transform());
            EngineLoop.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;
        internal bool inScene => !destroyed && !root.prefab;

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable is sent in this stub, unlike Unity, which sends them as the
            // object turns on and off.
            active = value;
            if (value) EngineLoop.Wake(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        internal void Kill()
        {
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            EngineLoop.Wake(this);
            return component;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() where T : class =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
        public T GetComponentInParent<T>() where T : class =>
            GetComponent<T>() ?? (transform.parent == null ? null : transform.parent.gameObject.GetComponentInParent<T>());

        /// <summary>
        /// Compares whole names only, while Unity also reads a name with slashes as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// An undefined tag gives null in this stub, unlike Unity, which throws for a tag missing
        /// from its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.Live().Where(g => g.tag == tag).ToArray();

        /// <summary>Calls the method, private ones too, on each script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // In this stub the message also reaches inactive objects, and no error is given when
            // no script has the method. Unity sends no messages to inactive objects and by default
            // logs an error when nothing receives one.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray()) EngineLoop.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        [field: NonSerialized] public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field in this stub: unlike Unity's property, setting it calls no OnEnable or
        /// OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => EngineLoop.At(EngineLoop.now + time, this, () => EngineLoop.Call(this, methodName), methodName);

        public void CancelInvoke(string methodName) => EngineLoop.Cancel(this, methodName);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Repeat(methodName, EngineLoop.now + time, repeatRate);

        void Repeat(string methodName, double due, float repeatRate) =>
            EngineLoop.At(due, this, () => { EngineLoop.Call(this, methodName); Repeat(methodName, due + repeatRate, repeatRate); }, methodName);

        public void StartCoroutine(IEnumerator routine) => EngineLoop.Step(new EngineLoop.Routine { owner = this, body = routine });
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field with no split between local and world space, so moving a parent leaves its
        /// children where they are. In Unity, position is world space and derives from the parent
        /// chain.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        /// <summary>
        /// Matches direct children by exact name only, unlike Unity, which also accepts a path.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        public Transform FindChild(string name) => Find(name);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => EngineLoop.inFixed ? EngineLoop.FixedStep : EngineLoop.frameDelta;
    }

    /// <summary>For the host: the build's scenes, the frames and a fresh start. Runs 60 frames a second
    /// and a fixed step each 0.02 s of scaled time.</summary>
    public static class EngineLoop
    {
        internal const float FixedStep = 0.02f;
        const double Slack = 1e-4;
        public static string[] scenes = { };
        public static Action<string> buildScene;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool inFixed;
        internal static float frameDelta;
        internal static double now;
        internal static int sceneIndex;
        static bool loading, inFrame;
        static double fixedClock;
        static int frame;
        static int? pendingScene;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Timer { public double due; public Object owner; public Action act; public string name; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double until; public int frame; }

        /// <summary>The scene's objects, active or not.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.inScene).ToArray();
        internal static IEnumerable<GameObject> Live() => Objects.Where(g => g.activeInHierarchy);

        public static void Reset()
        {
            foreach (GameObject g in objects) g.Kill();
            objects.Clear();
            timers.Clear();
            routines.Clear();
            now = fixedClock = 0;
            pendingScene = null;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.DeleteAll();
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Input.NextFrame();
            frameDelta = Time.timeScale / 60f;
            now += frameDelta;
            inFrame = true;
            foreach (MonoBehaviour b in Scripts()) Begin(b);
            for (fixedClock += frameDelta; fixedClock >= FixedStep - Slack; fixedClock -= FixedStep)
            {
                inFixed = true;
                Each("FixedUpdate");
                foreach (Rigidbody body in Live().SelectMany(g => g.components.OfType<Rigidbody>()).ToArray()) body.Step(FixedStep);
                inFixed = false;
            }
            Each("Update");
            foreach (Timer t in timers.Where(t => t.due <= now + Slack).OrderBy(t => t.due).ToArray())
            {
                if (timers.Remove(t) && t.owner) t.act();
            }
            foreach (Routine r in routines.ToArray())
            {
                if (!r.owner) routines.Remove(r);
                else if (r.frame < frame && r.until <= now + Slack && r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                    Step(r);
                }
            }
            Each("LateUpdate");
            inFrame = false;
            frame++;
            objects.RemoveAll(g => g.destroyed);
            if (pendingScene != null) Load();
        }

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Length) throw new ArgumentException("no scene " + index + " in the build");
            pendingScene = index;
            if (!inFrame) Load();
        }

        static void Load()
        {
            sceneIndex = pendingScene.Value;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (!g.kept && g.transform.parent == null) g.Kill();
            objects.RemoveAll(g => g.destroyed);
            loading = true;
            try { buildScene(scenes[sceneIndex]); }
            finally { loading = false; }
            foreach (GameObject g in objects.ToArray()) Wake(g);
        }

        internal static void At(double due, Object owner, Action act, string name = null) => timers.Add(new Timer { due = due, owner = owner, act = act, name = name });

        internal static void Cancel(Object owner, string name) => timers.RemoveAll(t => t.owner == owner && t.name == name);

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext()) return;
            r.until = now + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            r.frame = frame;
            routines.Add(r);
        }

        internal static void Wake(GameObject g)
        {
            if (loading || !g.inScene || !g.activeInHierarchy) return;
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>())
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        static MonoBehaviour[] Scripts() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

        static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        static void Begin(MonoBehaviour b)
        {
            if (b.started || !Running(b)) return;
            b.started = true;
            Call(b, "Start");
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Scripts())
            {
                Begin(b);
                if (Running(b)) Call(b, message);
            }
        }

        internal static void Call(MonoBehaviour b, string name, object value = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null) return;
            object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        /// <summary>Copies a hierarchy with its components' fields; references into it point at the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(original, null, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (!(pair.Key is Component from)) continue;
                for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(pair.Value, Remap(f.GetValue(from), map));
            }
            return copy;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(g.name) { tag = g.tag, active = g.active };
            copy.transform.parent = parent;
            map[g] = copy;
            foreach (Component c in g.components)
                map[c] = c is Transform ? copy.transform : copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in g.transform.children.ToArray()) CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value != null && map.TryGetValue(value, out object mapped)) return mapped;
            if (!(value is Array array) || !typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) return value;
            Array copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// A name missing from the build gives index -1 and throws in this stub, where Unity logs
        /// an error instead.
        /// </summary>
        public static void LoadScene(string sceneName) => EngineLoop.LoadScene(Array.IndexOf(EngineLoop.scenes, sceneName));
        public static void LoadScene(int sceneBuildIndex) => EngineLoop.LoadScene(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineLoop.sceneIndex, name = EngineLoop.scenes[EngineLoop.sceneIndex] };
    }
}
