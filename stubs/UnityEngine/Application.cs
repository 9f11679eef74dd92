// Stand-in for the Unity engine (UnityEngine): the scene, the frame loop, messages, coroutines, Time, Input, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine {
    internal static class Scene {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Component> components = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly Dictionary<string, Action> levels = new();
        internal static readonly HashSet<KeyCode> keys = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static bool building;
        internal static double time;
        internal static int frame;

        internal static MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();
        internal static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static MethodInfo Method(Type type, string name) {
            if (methods.TryGetValue((type, name), out var m)) return m;
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; t != null && m == null; t = t.BaseType) m = t.GetMethods(flags).FirstOrDefault(x => x.Name == name);
            return methods[(type, name)] = m;
        }

        static object[] Args(MethodInfo m, bool withValue, object value) {
            int n = m.GetParameters().Length;
            if (n == 0) return Array.Empty<object>();
            if (n == 1 && withValue) return new[] { value };
            Debug.LogError($"{m.DeclaringType.Name}.{m.Name} can't be called with {(withValue ? 1 : 0)} argument(s)");
            return null;
        }

        static object Call(MonoBehaviour b, MethodInfo m, object[] args) {
            try { return m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            catch (ArgumentException e) { Debug.LogError(e); }
            return null;
        }

        internal static void Message(MonoBehaviour b, string name) {
            var m = Method(b.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return;
            if (Call(b, m, Array.Empty<object>()) is IEnumerator e && name == "Start") Run(b, name, e);
        }

        /// <summary>
        /// With no receiver nothing is logged, unlike Unity's default, which logs an error.
        /// </summary>
        internal static void Send(GameObject g, string name, bool withValue, object value) {
            foreach (var b in g.components.OfType<MonoBehaviour>().ToArray()) {
                if (b.destroyed) continue;
                var m = Method(b.GetType(), name);
                if (m != null && Args(m, withValue, value) is object[] args) Call(b, m, args);
            }
        }

        internal static void Wake(MonoBehaviour b) {
            b.awoken = true;
            Message(b, "Awake");
        }

        internal static void WakePending() {
            if (building) return;
            foreach (var b in Behaviours()) if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, string name, bool withValue, object value) {
            var m = Method(b.GetType(), name);
            if (m == null) { Debug.LogError($"Coroutine '{name}' couldn't be started: no such method"); return null; }
            var args = Args(m, withValue, value);
            return args != null && Call(b, m, args) is IEnumerator e ? Run(b, name, e) : null;
        }

        static Coroutine Run(MonoBehaviour b, string name, IEnumerator routine) {
            if (b.destroyed || !b.gameObject.activeInHierarchy) {
                Debug.LogError($"Coroutine '{name}' couldn't be started: '{b.gameObject.name}' is inactive or destroyed");
                return null;
            }
            var c = new Coroutine { owner = b, name = name, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c) {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.frame = frame;
            c.due = time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
        }

        internal static void Frame() {
            frame++;
            foreach (var b in Behaviours()) {
                if (!Live(b) || !b.awoken || b.started) continue;
                b.started = true;
                Message(b, "Start");
            }
            // FixedUpdate runs exactly once per frame here, while Unity may run it zero or several
            // times in a frame.
            Phase("FixedUpdate");
            foreach (var r in components.OfType<Rigidbody>().ToArray())
                if (!r.destroyed && r.gameObject.activeInHierarchy) r.transform.position += r.velocity * Time.fixedDeltaTime;
            Phase("Update");
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.frame < frame && time >= c.due - 1e-5) Step(c);
            Phase("LateUpdate");
            time += Time.deltaTime;
            keys.Clear();
        }

        static void Phase(string name) {
            foreach (var b in Behaviours()) if (Live(b) && b.started) Message(b, name);
        }
    }

    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }
    public enum SystemLanguage { English, Russian }
    public enum KeyCode { Escape, Space }

    public static class Application {
        static string _dataPath;
        static SystemLanguage? _language;
        public static string loadedLevelName { get; private set; } = "";
        public static bool isPlaying => true;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static SystemLanguage systemLanguage {
            get => _language ?? (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English);
            set => _language = value;
        }

        /// <summary>
        /// Comes from UNITY_PERSISTENT_DATA_PATH or a folder under the user's home, created on
        /// every read, where Unity picks its own per-platform folder.
        /// </summary>
        public static string persistentDataPath {
            get {
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                var path = _dataPath ?? (string.IsNullOrEmpty(env)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity-game") : env);
                Directory.CreateDirectory(path);
                return path;
            }
            set => _dataPath = value;
        }

        public static void RegisterLevel(string name, Action build) => Scene.levels[name] = build;

        /// <summary>
        /// Unlike Unity, which logs an error for a scene not in the build, this stub throws for an
        /// unregistered name, and the new scene is built and awoken before it returns.
        /// </summary>
        public static void LoadLevel(string name) {
            if (!Scene.levels.TryGetValue(name, out var build)) throw new ArgumentException($"Level '{name}' is not registered");
            foreach (var g in Scene.objects.ToArray()) if (!g.destroyed && g.transform.parent is null && !g.kept) g.Kill();
            loadedLevelName = name;
            Scene.building = true;
            try { build(); } finally { Scene.building = false; }
            Scene.WakePending();
        }

        public static void RunFrame() => Scene.Frame();

        public static void RunFor(float seconds) {
            for (double t = 0; t < seconds - 1e-6;) {
                float dt = Time.deltaTime;
                Scene.Frame();
                t += dt > 0 ? dt : Time.fixedDeltaTime;
            }
        }

        /// <summary>
        /// Unlike Unity, this Quit does not end the process: it destroys every object and resets
        /// the scene state.
        /// </summary>
        public static void Quit() {
            foreach (var b in Scene.Behaviours()) if (!b.destroyed) Scene.Message(b, "OnApplicationQuit");
            foreach (var g in Scene.objects.ToArray()) if (!g.destroyed) g.Kill();
            Scene.objects.Clear();
            Scene.components.Clear();
            Scene.coroutines.Clear();
            Scene.keys.Clear();
            Scene.building = false;
            Time.timeScale = 1;
            loadedLevelName = "";
        }
    }

    public static class Time {
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// Fixed at 0.02 seconds times timeScale, where Unity measures the real frame time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Scene.time;
    }

    public static class Input {
        public static bool GetKeyDown(KeyCode key) => Scene.keys.Contains(key);
        public static void Press(KeyCode key) => Scene.keys.Add(key);
    }

    public class TextAsset : Object {
        public string text { get; internal set; }
    }

    public static class Resources {
        /// <summary>
        /// Reads .txt and .wav files from a Resources folder beside the program, where Unity loads
        /// assets built into the player.
        /// </summary>
        public static Object Load(string path) {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            var name = Path.GetFileName(path);
            if (File.Exists(file + ".txt")) return new TextAsset { name = name, text = File.ReadAllText(file + ".txt") };
            if (File.Exists(file + ".wav")) return new AudioClip { name = name, length = WavLength(File.ReadAllBytes(file + ".wav")) };
            return null;
        }

        static float WavLength(byte[] d) {
            int byteRate = 0, size = 0;
            for (int i = 12; i + 8 <= d.Length;) {
                var id = Encoding.ASCII.GetString(d, i, 4);
                int len = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt " && i + 20 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
                else if (id == "data") size = len;
                if (len < 0 || len > d.Length) break;
                i += 8 + len + (len & 1);
            }
            return byteRate > 0 ? (float)size / byteRate : 0;
        }
    }
}
