// Stand-in for the engine's player loop and its static services (Time, Input, Screen, Application,
// Resources, Debug, coroutines): Engine holds the scene and runs one frame per call at 60 fps; the
// host loads the scene, sets input between frames and reads what is on screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        internal class Routine {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double wake;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]>();
        static bool loading;
        internal static double time;

        public static int frame { get; private set; }
        public static bool quit { get; internal set; }

        // Clears the last scene, lets build create the new one, then wakes its active objects in
        // creation order, as the engine does once a scene is loaded.
        public static void LoadScene(Action build) {
            foreach (GameObject go in objects) {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            Resources.assets.Clear();
            Physics2D.touching.Clear();
            Input.Clear();
            Random.Seed();
            frame = 0;
            time = 0;
            quit = false;
            // Resets timeScale to 1 on every load; in Unity, Time.timeScale carries over from one
            // scene to the next.
            Time.timeScale = 1;
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (GameObject go in objects.ToArray()) if (go.activeInHierarchy) Awaken(go);
        }

        public static void Frame() {
            frame++;
            time += Time.deltaTime;
            bool started;
            do {
                started = false;
                foreach (MonoBehaviour b in Behaviours()) {
                    if (b.started || !Live(b)) continue;
                    b.started = started = true;
                    Call(b, "Start");
                }
            } while (started);
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it on its own fixed
            // step, zero or more times per frame.
            Pass("FixedUpdate");
            Physics2D.Step();
            Pass("Update");
            foreach (Routine r in routines.ToArray())
                if (r.frame < frame && time >= r.wake && routines.Contains(r)) Advance(r);
            Pass("LateUpdate");
            Camera.CheckVisibility();
            foreach (KeyValuePair<Object, double> d in destroys.ToArray()) {
                if (d.Value > time) continue;
                destroys.Remove(d);
                Kill(d.Key);
            }
            objects.RemoveAll(go => go.destroyed);
            Input.EndFrame();
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Pass(string method) {
            foreach (MonoBehaviour b in Behaviours()) if (b.started && Live(b)) Call(b, method);
        }

        static MonoBehaviour[] Behaviours() { return (MonoBehaviour[])Object.FindObjectsOfType(typeof(MonoBehaviour)); }

        internal static List<GameObject> ActiveObjects() { return objects.FindAll(go => go.activeInHierarchy); }

        // Awake (once), then OnEnable, for each behaviour of an object that has become active.
        internal static void Awaken(GameObject go) {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour) Awaken((MonoBehaviour)c);
        }

        internal static void Awaken(MonoBehaviour b) {
            if (loading || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) {
                b.awoken = true;
                Call(b, "Awake");
            }
            if (b.enabled) Call(b, "OnEnable");
        }

        // The instance method of that name, at any access level, declared lowest in the class
        // chain; with an argument, the overload whose parameter takes it (exact type first, then a
        // number converted), else one without parameters. Errors are logged, as the engine does.
        internal static void Call(MonoBehaviour b, string name, object arg = null) {
            MethodInfo exact = null, number = null, none = null;
            foreach (MethodInfo m in Declared(b.GetType(), name)) {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = m;
                else if (arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) exact = m;
                else if (IsNumber(arg) && IsNumber(ps[0].ParameterType)) number = m;
            }
            try {
                if (exact != null) exact.Invoke(b, new[] { arg });
                else if (number != null) number.Invoke(b, new[] { Convert.ChangeType(arg, number.GetParameters()[0].ParameterType) });
                else if (none != null) none.Invoke(b, null);
            } catch (TargetInvocationException e) {
                Debug.Log(e.InnerException);
            }
        }

        static bool IsNumber(object o) { return o is int || o is float; }
        static bool IsNumber(Type t) { return t == typeof(int) || t == typeof(float); }

        static MethodInfo[] Declared(Type type, string name) {
            string key = type.FullName + "." + name;
            MethodInfo[] found;
            if (methods.TryGetValue(key, out found)) return found;
            found = new MethodInfo[0];
            for (Type t = type; t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
                found = Array.FindAll(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[key] = found;
        }

        // Runs the body at once up to its first yield.
        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
        }

        // null resumes next frame; WaitForSeconds after that much scaled time.
        static void Advance(Routine r) {
            bool more;
            try { more = r.body.MoveNext(); } catch (Exception e) { Debug.Log(e); more = false; }
            if (!more) {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.frame = frame;
            r.wake = time + (wait != null ? wait.seconds : 0);
        }

        internal static void StopCoroutines(GameObject go) {
            routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, go));
        }

        internal static void Destroy(Object obj, float t) {
            if (obj) destroys.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        // Removes an object with its children, or one component, calling OnDestroy.
        static void Kill(Object obj) {
            if (!obj) return;
            GameObject go = obj as GameObject;
            List<Component> dying = go != null ? new List<Component>() : new List<Component> { (Component)obj };
            List<GameObject> tree = go != null ? go.Tree() : new List<GameObject>();
            foreach (GameObject g in tree) dying.AddRange(g.components);
            foreach (Component c in dying) {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken) Call(b, "OnDestroy");
            }
            foreach (Component c in dying) {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                routines.RemoveAll(r => ReferenceEquals(r.owner, c));
            }
            foreach (GameObject g in tree) g.destroyed = true;
            if (go != null && go.transform.parent) go.transform.parent.children.Remove(go.transform);
        }

        // Copies the whole hierarchy field by field; references to objects inside it point at the
        // copies. The copy is named "NAME(Clone)" and comes alive like any new object.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, map, null);
            copy.name = original.name + "(Clone)";
            foreach (Object made in map.Values) if (!(made is GameObject) && !(made is Transform)) Repoint(made, map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (GameObject g in copy.Tree()) if (g.activeInHierarchy) Awaken(g);
            return copy;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, Transform parent) {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components) {
                if (c is Transform) continue;
                Component k = (Component)c.Copy();
                k.gameObject = copy;
                k.Cloned();
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, map, copy.transform);
            return copy;
        }

        static void Repoint(Object made, Dictionary<Object, Object> map) {
            for (Type t = made.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    object v = f.GetValue(made);
                    Object target;
                    if (v is Object && map.TryGetValue((Object)v, out target)) f.SetValue(made, target);
                    Object[] list = v as Object[];
                    if (list == null) continue;
                    list = (Object[])list.Clone();
                    for (int i = 0; i < list.Length; i++)
                        if (!ReferenceEquals(list[i], null) && map.TryGetValue(list[i], out target)) list[i] = target;
                    f.SetValue(made, list);
                }
        }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time {
        public static float timeScale = 1;
        /// <summary>
        /// Always one sixtieth of a second times timeScale; Unity's deltaTime follows the real
        /// frame time and returns the fixed step inside FixedUpdate.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
        /// <summary>
        /// Not smoothed here, unlike Unity, which averages recent frame times.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        // Counts frames whatever timeScale is.
        public static float realtimeSinceStartup { get { return Engine.frame / 60f; } }
    }

    /// <summary>
    /// Only two key codes; Unity's KeyCode names every key, so most key names fail to parse against
    /// this enum.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    // Set by the host between frames; a press or release shows as a change since the last frame.
    public static class Input {
        static readonly HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static bool mouse, lastMouse;
        static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition;

        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName) && !lastButtons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !lastKeys.Contains(key); }
        /// <summary>
        /// Only button 0 can be down here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouse && !lastMouse; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !mouse && lastMouse; }
        /// <summary>
        /// Holds at most one touch, since SetTouch replaces the list; Unity reports every finger on
        /// the screen.
        /// </summary>
        public static Touch[] touches { get { return touchList.ToArray(); } }
        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static void SetButton(string buttonName, bool down) {
            if (down) buttons.Add(buttonName); else buttons.Remove(buttonName);
        }

        public static void SetKey(KeyCode key, bool down) {
            if (down) keys.Add(key); else keys.Remove(key);
        }

        public static void SetMouse(Vector3 position, bool down) {
            mousePosition = position;
            mouse = down;
        }

        // The first touch also drives the mouse: Began presses button 0, Ended releases it.
        public static void SetTouch(Vector2 position, TouchPhase phase) {
            touchList.Clear();
            touchList.Add(new Touch { position = position, phase = phase });
            SetMouse(position, phase != TouchPhase.Ended);
        }

        internal static void EndFrame() {
            lastButtons.Clear();
            lastButtons.UnionWith(buttons);
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            lastMouse = mouse;
            for (int i = touchList.Count - 1; i >= 0; i--) {
                Touch t = touchList[i];
                if (t.phase == TouchPhase.Ended) touchList.RemoveAt(i);
                else if (t.phase == TouchPhase.Began) touchList[i] = new Touch { position = t.position, phase = TouchPhase.Stationary };
            }
        }

        internal static void Clear() {
            buttons.Clear();
            lastButtons.Clear();
            keys.Clear();
            lastKeys.Clear();
            mouse = lastMouse = false;
            touchList.Clear();
        }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1280 by 720 and writable here; in Unity these are read-only and give the actual
        /// window or display size.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public enum RuntimePlatform { WindowsEditor, WindowsPlayer, WindowsWebPlayer, OSXWebPlayer, Android }

    public static class Application {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        // The folder that holds Resources/.
        public static string dataPath = AppContext.BaseDirectory;

        // Ends the host's loop after this frame.
        public static void Quit() { Engine.quit = true; }
    }

    public class TextAsset : Object {
        public string text;
    }

    public static class Resources {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // Registers a prefab: an asset, not a scene object.
        public static void Add(string name, GameObject prefab) {
            prefab.asset = true;
            assets[name] = prefab;
        }

        /// <summary>
        /// Returns null when the one asset found at the path is of another type, while Unity looks
        /// for an asset of the requested type at that path.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) {
            Object found = Load(path);
            return systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }

        // A registered asset, else Resources/NAME.xml or .txt under Application.dataPath.
        public static Object Load(string path) {
            Object found;
            if (assets.TryGetValue(path, out found)) return found;
            foreach (string ending in new[] { ".xml", ".txt" }) {
                string file = Path.Combine(Application.dataPath, "Resources", path + ending);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }
    }

    public static class Debug {
        /// <summary>
        /// Writes to standard error, whereas Unity writes to its console and log file.
        /// </summary>
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }
}
