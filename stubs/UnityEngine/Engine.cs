// Stand-in for the Unity player: the frame loop, coroutines, timers, messages and scenes, and the
// engine services Time, Input, Application, PlayerPrefs, Debug and SceneManager. Engine is the
// host's driver: register the scenes, load the first, step frames, release keys, see a quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<(float at, Object owner, Action act)> timers = new List<(float, Object, Action)>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<KeyCode> released = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static bool building;
        internal static int frame, pending = -1;
        internal static float time, realtime;
        internal static Scene scene;

        /// <summary>True once Application.Quit has been called.</summary>
        public static bool quit { get; internal set; }

        /// <summary>Forgets every object, scene and clock, for a new run in the same process.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToArray())
                if (!o.transform.parent)
                    Kill(o);
            scenes.Clear();
            routines.Clear();
            timers.Clear();
            doomed.Clear();
            released.Clear();
            frame = 0;
            pending = -1;
            time = realtime = 0;
            Time.timeScale = 1;
            quit = false;
        }

        /// <summary>Registers a scene, in build order, as the code that builds its objects.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads a scene at once, as the player does with the first one.</summary>
        public static void Load(string name) => Load(Index(name));

        /// <summary>Marks an object as an asset (a prefab): it stays out of the scene until instantiated.</summary>
        public static GameObject Asset(GameObject go)
        {
            go.asset = true;
            return go;
        }

        /// <summary>The scene's object of that name, active or not.</summary>
        public static GameObject Find(string name) => objects.FirstOrDefault(g => g.name == name && !g.asset);

        /// <summary>The key is released: Input.GetKeyUp sees it in the next frame.</summary>
        public static void Release(KeyCode key) => released.Add(key);

        /// <summary>The type of the one parameter of the first method of that name on the object, if any.</summary>
        public static Type ArgumentType(GameObject go, string methodName) =>
            go.components.Select(c => Method(c.GetType(), methodName)).FirstOrDefault(m => m != null && m.GetParameters().Length == 1)?.GetParameters()[0].ParameterType;

        /// <summary>One frame of that many real seconds.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            realtime += seconds;
            keysUp = released;
            released = new HashSet<KeyCode>();

            // Only Start, Update and LateUpdate run each frame in this loop. Unity also runs
            // FixedUpdate and its physics and animation steps, none of which happen here.
            var live = behaviours.ToArray();
            foreach (var b in live)
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator start)
                        Run(b, start);
                }
            foreach (var b in live)
                if (b.live && b.started)
                    Call(b, "Update");
            foreach (var t in timers.ToArray())
                if (time >= t.at && timers.Remove(t) && t.owner)
                    t.act();
            Resume(false);
            foreach (var b in live)
                if (b.live && b.started)
                    Call(b, "LateUpdate");
            Resume(true);
            foreach (var o in doomed.ToArray())
                Kill(o);
            doomed.Clear();
            if (pending >= 0)
                Load(pending);
        }

        internal static void Print(string line)
        {
            if (!building)
                Console.WriteLine(line);
        }

        internal static int Index(string name) => scenes.FindIndex(s => s.name == name);

        internal static void LoadLater(int index)
        {
            if (index < 0 || index >= scenes.Count)
                Debug.LogError("Scene couldn't be loaded: it is not in the build");
            else
                pending = index;
        }

        static void Load(int index)
        {
            pending = -1;
            foreach (var o in objects.ToArray())
                if (!o.destroyed && !o.transform.parent && !o.keep)
                    Kill(o);
            scene = new Scene(scenes[index].name, index);
            Print("[scene] " + scene.name);
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (var o in objects.ToArray())
                if (!o.transform.parent)
                    Refresh(o);
        }

        /// <summary>Runs Awake and OnEnable, or OnDisable, where the object's state in the hierarchy changed.</summary>
        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour b)
                    Refresh(b);
            foreach (var child in go.transform.children.ToArray())
                Refresh(child.gameObject);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            bool want = b.gameObject.activeInHierarchy;
            if (building || b.destroyed || want == b.live)
                return;
            if (want && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed || b.live || !b.gameObject.activeInHierarchy)
                    return;
            }
            b.live = want;
            if (!want)
                Stop(b);
            Call(b, want ? "OnEnable" : "OnDisable");
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            bool was = building;
            building = true;
            var go = new GameObject(original.name + (parent ? "" : "(Clone)")) { tag = original.tag, layer = original.layer };
            if (!original.activeSelf)
                go.SetActive(false);
            go.transform.parent = parent;
            go.transform.position = original.transform.position;
            go.transform.rotation = original.transform.rotation;
            foreach (var c in original.components.Skip(1))
            {
                var copy = (Component)c.Copy();
                if (copy is MonoBehaviour b)
                    b.awoken = b.live = b.started = false;
                go.Attach(copy);
            }
            foreach (var child in original.transform.children)
                Clone(child.gameObject, go.transform);
            building = was;
            return go;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (t > 0)
                After(t, obj, () => doomed.Add(obj));
            else
                doomed.Add(obj);
        }

        internal static void Kill(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray())
                    Kill(child.gameObject);
                foreach (var c in go.components.ToArray())
                    Kill(c);
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.live)
                    {
                        b.live = false;
                        Stop(b);
                        Call(b, "OnDisable");
                    }
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        internal static void After(float t, Object owner, Action act) => timers.Add((time + t, owner, act));

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Coroutine { owner = owner, routine = routine };
            if (Advance(r))
                routines.Add(r);
            return r;
        }

        internal static void Stop(MonoBehaviour owner)
        {
            foreach (var r in routines)
                if (r.owner == owner)
                    r.done = true;
        }

        /// <summary>Resumes, once each, the coroutines whose wait is over: the frame's waits or its end.</summary>
        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
                if (!r.done && r.wait is WaitForEndOfFrame == endOfFrame && (endOfFrame || Ready(r)))
                    Advance(r);
            routines.RemoveAll(r => r.done);
        }

        static bool Ready(Coroutine r) =>
            r.wait is WaitForSeconds ? time >= r.until :
            r.wait is WaitForSecondsRealtime ? realtime >= r.until :
            r.frame < frame;

        static bool Advance(Coroutine r)
        {
            try
            {
                if (!r.routine.MoveNext())
                    r.done = true;
            }
            catch (Exception e)
            {
                Error(e);
                r.done = true;
            }
            r.wait = r.routine.Current;
            r.frame = frame;
            r.until = r.wait is WaitForSeconds s ? time + s.seconds : r.wait is WaitForSecondsRealtime w ? realtime + w.seconds : 0;
            return !r.done;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; found == null && t != typeof(Component); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static object Call(Component c, string name, object value = null)
        {
            var m = Method(c.GetType(), name);
            if (m == null)
                return null;
            var p = m.GetParameters();
            var args = p.Length == 0 ? null : new[] { value ?? (p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null) };
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Error(e.InnerException); }
            return null;
        }

        /// <summary>SendMessage: the method of that name, of any access, on every component of the object.</summary>
        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in go.components.ToArray())
                if (Method(c.GetType(), name) != null)
                {
                    received = true;
                    Call(c, name, value);
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Error(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }

    public static class Time
    {
        /// <summary>
        /// Here deltaTime is the Step's seconds times timeScale, with no cap. Unity caps deltaTime
        /// at Time.maximumDeltaTime.
        /// </summary>
        public static float deltaTime { get; internal set; }
        public static float time => Engine.time;
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>
    /// This enum has only R, unlike Unity's full list of keys.
    /// </summary>
    public enum KeyCode { R }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.keysUp.Contains(key);
    }

    public static class Debug
    {
        /// <summary>
        /// Nothing is printed while a scene's builder runs, because Print drops lines while
        /// Engine.building is set. Unity logs at any time.
        /// </summary>
        public static void Log(object message) => Engine.Print("[log] " + message);
        public static void LogError(object message) => Engine.Print("[error] " + message);
    }

    public static class Application
    {
        /// <summary>GAME_DATA_PATH, else a folder for this game in the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".city-action");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// This only sets Engine.quit, and the host has to watch that flag. Unity's player closes
        /// instead.
        /// </summary>
        public static void Quit() => Engine.quit = true;

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Engine.Print("[url] " + url);

        public static void LoadLevel(string name) => SceneManager.LoadScene(name);
    }

    /// <summary>Kept in a file under Application.persistentDataPath, so they last between runs.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "prefs.txt");
                if (path != file)
                {
                    file = path;
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;

        /// <summary>
        /// Each SetInt rewrites the whole file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit. Only ints are kept here.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    /// <summary>Loads happen at the end of the frame.</summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadLater(Engine.Index(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadLater(sceneBuildIndex);
        public static Scene GetActiveScene() => Engine.scene;
        /// <summary>
        /// The index is ignored and the active scene is always returned. Unity returns the loaded
        /// scene at that index.
        /// </summary>
        public static Scene GetSceneAt(int index) => Engine.scene;
    }
}
