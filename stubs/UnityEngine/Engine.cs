// Stand-in for the game engine (UnityEngine), which can't be had here: the frame loop, scene
// loading, time, input, the save and the application, as the scripts and the start program use them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The engine's part that the start program drives: build a scene, make a prefab, run a frame.
    public static class Engine
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static long frame;
        internal static double time, realtime;
        internal static float delta;
        static int? pendingScene;
        public static Action<int> BuildScene;
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool quit;

        public static IEnumerable<GameObject> Active() => objects.Where(o => o.activeInHierarchy).ToList();
        internal static List<T> All<T>() => Active().SelectMany(o => o.components.OfType<T>()).ToList();

        public static T Prefab<T>(T root) where T : Object
        {
            Take((GameObject)(Object)root);
            return root;
        }
        static void Take(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Take(child.gameObject);
        }

        public static void LoadScene(int n)
        {
            foreach (GameObject go in objects.ToList()) Kill(go);
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            Physics.contacts.Clear();
            BuildScene(n);
            foreach (MonoBehaviour b in All<MonoBehaviour>()) Send(b, "Awake");
            Debug.Log("scene " + n + " loaded");
        }

        internal static void LoadLevel(int n) => pendingScene = n;

        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>()) Relink(c, map);
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy) Send(b, "Awake");
            return copy;
        }
        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = original.tag;
            go.SetActive(original.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var k = (Component)go.Attach((Component)c.Clone());
                if (k is MonoBehaviour b) b.started = false;
                map[c] = k;
            }
            foreach (Transform child in original.transform.children.ToList()) Clone(child.gameObject, go.transform, map);
            return go;
        }
        // Points the copy's references to the original's own objects at the copy's.
        static void Relink(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Any | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(c, n);
                    else if (v is Object[] a)
                    {
                        var b = (Object[])a.Clone();
                        for (int i = 0; i < b.Length; i++)
                            if (b[i] is Object e && map.TryGetValue(e, out Object m)) b[i] = m;
                        f.SetValue(c, b);
                    }
                }
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
                methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, Any);
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
        }
        static void Each(string message, bool start = false)
        {
            foreach (MonoBehaviour b in All<MonoBehaviour>())
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.started != start)
                {
                    b.started = true;
                    Send(b, message);
                }
        }

        // One frame of 0.02 s; returns whether it ended by loading a scene.
        public static bool Frame()
        {
            frame++;
            realtime += 0.02;
            time += 0.02 * Time.timeScale;
            Each("Start", true);
            // FixedUpdate runs once every frame whenever timeScale is not zero. Unity instead runs
            // it less often per frame when time is slowed.
            if (Time.timeScale != 0)
            {
                delta = 0.02f;
                Each("FixedUpdate");
                Physics.Step();
            }
            delta = 0.02f * Time.timeScale;
            Each("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) coroutines.Remove(c);
                else if (c.Ready)
                {
                    c.Step();
                    if (c.done) coroutines.Remove(c);
                }
            }
            foreach (Object o in doomed.ToList())
            {
                if (o is GameObject go) Kill(go);
                else if (o is Component c)
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            doomed.Clear();
            if (pendingScene is int n)
            {
                pendingScene = null;
                LoadScene(n);
                return true;
            }
            return false;
        }
        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Kill(child.gameObject);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.delta;
        public static float time => (float)Engine.time;
        public static float timeScale = 1;
        public static float realtimeSinceStartup => (float)Engine.realtime;
    }

    /// <summary>
    /// Only these four keys exist here, unlike Unity's full KeyCode list.
    /// </summary>
    public enum KeyCode { A, D, S, W }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
    }

    // Kept in a text file, one key=value a line: read when the program starts, written when it ends.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string path;

        public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (File.Exists(file))
                foreach (string[] kv in File.ReadAllLines(file).Select(l => l.Split('=')).Where(kv => kv.Length == 2))
                    values[kv[0]] = int.Parse(kv[1]);
        }
        public static void Save() => File.WriteAllLines(path, values.Select(kv => kv.Key + "=" + kv.Value));
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Engine.LoadLevel(index);
        /// <summary>
        /// Quit only sets a flag: the current frame and command still finish, and the host loop
        /// then stops. A built Unity player closes instead.
        /// </summary>
        public static void Quit() => Engine.quit = true;
        /// <summary>
        /// The URL is only logged, where Unity would open it in a browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("open URL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
