// Stand-in for the Unity engine (not rebuilt here): its object model and player loop, that is Object,
// GameObject, Component, MonoBehaviour, Transform, RectTransform, coroutines and SceneManager, with only
// what the game's scripts call. EngineHost is the part a Unity player runs: the host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) && (b is null || b.destroyed) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued for destruction; a Component passed here is left in
            // place, unlike Unity, which removes that component.
            if (obj is GameObject go && go != null) EngineHost.doomed.Add(go);
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineHost.components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();

        public static GameObject Instantiate(GameObject original) => EngineHost.Clone(original, null, null);

        /// <summary>
        /// The rotation argument is ignored here, unlike Unity, which applies it to the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null) =>
            EngineHost.Clone(original, parent, position);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parentRaw is null || transform.parentRaw.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Of the component types given, only RectTransform is used; Unity adds every listed
            // component.
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            EngineHost.objects.Add(this);
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            EngineHost.components.Add(component);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            EngineHost.Sync(component as MonoBehaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            EngineHost.SyncTree(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: changing it sends no OnEnable or OnDisable and does not stop Update,
        /// unlike Unity's enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal int frame;
        internal bool realtime;
        internal float resumeAt;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started, running;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            EngineHost.Step(this, coroutine);
            return coroutine;
        }

        // Calls a message such as Awake or Update on the script, private or not, as Unity does.
        internal void Call(string message)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null) return;
            try
            {
                if (method.Invoke(this, null) is IEnumerator routine) StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 forward = new Vector3(0, 0, 1);

        public Vector3 position
        {
            // World position is the parents' positions added up, ignoring their rotation and
            // scale, unlike Unity.
            get => parentRaw is null ? localPosition : parentRaw.position + localPosition;
            set => localPosition = parentRaw is null ? value : value - parentRaw.position;
        }

        // Setting the parent keeps the world position, as in Unity.
        public Transform parent
        {
            get => parentRaw;
            set
            {
                var world = position;
                SetParentRaw(value);
                position = world;
                EngineHost.SyncTree(gameObject);
            }
        }

        internal void SetParentRaw(Transform value)
        {
            parentRaw?.children.Remove(this);
            parentRaw = value;
            value?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetAsLastSibling()
        {
            if (parentRaw is null) return;
            parentRaw.children.Remove(this);
            parentRaw.children.Add(this);
        }

        /// <summary>
        /// Only forward changes and the rotation stays as it was, whereas Unity's LookAt rotates
        /// the transform.
        /// </summary>
        public void LookAt(Transform target) => forward = (target.position - position).normalized;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            // Equal to the local position, with anchors and pivot ignored, unlike Unity.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    // The player loop. The host builds scenes through sceneBuilder and runs Frame; tests call Reset between runs.
    public static class EngineHost
    {
        public const float frameTime = 1f / 32;
        public static Action<int> sceneBuilder;
        public static bool quit;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static int sceneToLoad = -1;
        internal static event Action afterUpdate;
        static bool loading;

        public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parentRaw is null).ToArray();

        public static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));

        public static void Mouse(Vector3 position, bool held)
        {
            Input.mousePosition = position;
            Input.next = held;
        }

        public static void Frame()
        {
            if (sceneToLoad >= 0) LoadScene();
            Time.Advance(frameTime);
            Input.Advance();
            foreach (var b in Behaviours())
                if (b.running && !b.started)
                {
                    b.started = true;
                    b.Call("Start");
                }
            if (Time.frameCount == 1) RemoteSettings.Raise();
            Each("Update");
            // Bodies are stepped once per frame after Update, and FixedUpdate is not sent, whereas
            // Unity simulates physics on a fixed timestep before Update.
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>()) body.Simulate();
            foreach (var b in Behaviours())
                foreach (var c in b.coroutines.ToArray())
                    if (b.running && b.coroutines.Contains(c) && Time.frameCount > c.frame && (c.realtime ? Time.unscaledTime : Time.time) >= c.resumeAt)
                        Step(b, c);
            afterUpdate?.Invoke();
            Each("LateUpdate");
            foreach (var go in doomed.ToArray()) Kill(go);
            doomed.Clear();
        }

        public static void Quit()
        {
            if (quit) return;
            quit = true;
            Each("OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (var go in Roots) Kill(go);
            doomed.Clear();
            sceneToLoad = -1;
            quit = false;
            Time.Reset();
            Input.next = false;
            Input.Advance();
            Input.Advance();
            PlayerPrefs.Reload();
            RemoteSettings.Reset();
        }

        static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();

        static void Each(string message)
        {
            foreach (var b in Behaviours())
                if (b.running && b.started) b.Call(message);
        }

        internal static void Step(MonoBehaviour owner, Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more)
            {
                owner.coroutines.Remove(c);
                return;
            }
            c.frame = Time.frameCount;
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            // Any other yielded value, a Coroutine or nested IEnumerator included, resumes on the
            // next frame here, while Unity waits for that routine to finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds
                : c.routine.Current is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0;
        }

        // Awake on first activation, then OnEnable/OnDisable as the object's active state changes.
        internal static void Sync(MonoBehaviour b)
        {
            if (b == null || loading) return;
            if (!b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                b.Call("Awake");
            }
            bool run = b.awoken && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
            if (run == b.running) return;
            b.running = run;
            if (run) b.Call("OnEnable");
            else
            {
                b.coroutines.Clear();
                b.Call("OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            foreach (var o in Tree(go))
                foreach (var b in o.components.OfType<MonoBehaviour>().ToArray()) Sync(b);
        }

        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour b && b.running)
                {
                    b.running = false;
                    b.coroutines.Clear();
                    // OnDisable is sent but OnDestroy is not, unlike Unity.
                    b.Call("OnDisable");
                }
                c.destroyed = true;
                components.Remove(c);
            }
            go.destroyed = true;
            objects.Remove(go);
            go.transform.SetParentRaw(null);
        }

        static void LoadScene()
        {
            int index = sceneToLoad;
            sceneToLoad = -1;
            foreach (var go in Roots.Where(o => !o.kept)) Kill(go);
            int first = components.Count;
            loading = true;
            sceneBuilder(index);
            loading = false;
            foreach (var b in components.Skip(first).OfType<MonoBehaviour>().ToArray()) Sync(b);
        }

        // Instantiate: a copy of the hierarchy, fields copied, references inside it pointing at the copy.
        internal static GameObject Clone(GameObject original, Transform parent, Vector3? position)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParentRaw(parent);
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(pair.Value, Remap(f.GetValue(c), map));
            SyncTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            var from = original.transform;
            var copy = new GameObject(original.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.localPosition = from.localPosition;
            copy.transform.localScale = from.localScale;
            copy.transform.localRotation = from.localRotation;
            if (from is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            map[original] = copy;
            map[from] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (var child in from.children) CopyTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (!(value is IList list)) return value;
            var copy = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
            for (int i = 0; i < list.Count; i++)
                if (copy is Array) copy[i] = Remap(list[i], map);
                else copy.Add(Remap(list[i], map));
            return copy;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect on the next frame, as in Unity.
        public static void LoadScene(int sceneBuildIndex) => EngineHost.sceneToLoad = sceneBuildIndex;
    }
}
