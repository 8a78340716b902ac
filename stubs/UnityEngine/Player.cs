// Stand-in for Unity's player loop, input, GUI, resources and device calls, with the host's calls
// (Host) that do the Unity player's part: start a scene, run frames, tap, drag, pinch, keys, typing, dump.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Action> sceneStarted = new List<Action>();
        static string pendingScene;

        /// <summary>Every line printed this run: Debug.Log, scene loads and the device calls.</summary>
        public static readonly List<string> Log = new List<string>();
        public static Action<string> Output = _ => { };
        public static string Scene { get; private set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Back to a new run: no scene, no prefs, no log, time and input at zero.</summary>
        public static void Reset()
        {
            Clear();
            Scene = pendingScene = null;
            Log.Clear();
            PlayerPrefs.values.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Input.keys.Clear();
        }

        static void Clear()
        {
            foreach (var o in objects.ToList()) o.DestroyTree();
            objects.Clear();
            coroutines.Clear();
            sceneStarted.Clear();
            GUI.drawn.Clear();
        }

        public static void StartScene(string name) { LoadScene(name); ApplyPendingScene(); }

        internal static void LoadScene(string name)
        {
            if (scenes.ContainsKey(name)) pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        static void ApplyPendingScene()
        {
            if (pendingScene == null) return;
            Clear();
            Scene = pendingScene;
            pendingScene = null;
            Print("-- scene " + Scene);
            scenes[Scene]();
        }

        internal static void Print(string line)
        {
            Log.Add(line);
            Output(line);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            Time.frameCount++;
            var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in behaviours)
                if (b != null && b.enabled && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (var b in behaviours)
                if (b != null && b.enabled && b.started) Send(b, "Update");
            foreach (var c in coroutines.ToList())
                if (c.wakeFrame <= Time.frameCount && coroutines.Contains(c)) Step(c);
            GUI.drawn.Clear();
            // OnGUI goes once to each enabled behaviour per frame, unlike Unity, which calls OnGUI
            // several times a frame, once for each GUI event such as layout and repaint.
            foreach (var b in behaviours)
                if (b != null && b.enabled) { GUI.color = Color.white; GUI.skin = null; Send(b, "OnGUI"); }
            var started = sceneStarted.ToList();
            sceneStarted.Clear();
            foreach (var cb in started) Run(cb, "Vuforia started callback");
            Time.time += Time.deltaTime;
            ApplyPendingScene();
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
            if (m != null) Run(() => m.Invoke(b, null), b.GetType().Name + "." + message);
        }

        static bool Run(Action a, string where)
        {
            try { a(); return true; }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Print(e.GetType().FullName + ": " + e.Message + " (in " + where + ")");
                return false;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (c.owner == null) { coroutines.Remove(c); return; }
            if (c.waitingOn is AsyncOperation op && !op.isDone) return;
            bool more = false;
            if (!Run(() => more = c.routine.MoveNext(), c.owner.GetType().Name + " coroutine") || !more) { coroutines.Remove(c); return; }
            c.waitingOn = c.routine.Current;
            // Every yielded value other than an unfinished AsyncOperation resumes the coroutine on
            // the next frame, unlike Unity, where a WaitForSeconds waits out its time and a
            // yielded coroutine waits for that coroutine to end.
            c.wakeFrame = Time.frameCount + 1;
        }

        /// <summary>A touch gesture: one frame for each set of finger positions (screen points, y from the
        /// bottom), then the frame in which the fingers leave, with GetMouseButtonUp(0) true.</summary>
        public static void Gesture(params Vector2[][] frames)
        {
            GUI.focus = new Vector2(frames[0][0].x, Screen.height - frames[0][0].y);
            for (int k = 0; k < frames.Length; k++)
            {
                Input.touches = frames[k].Select(p => new Touch { position = p, phase = k == 0 ? TouchPhase.Began : TouchPhase.Moved }).ToArray();
                Input.held = true;
                Input.pos = frames[k][0];
                Frame();
            }
            Input.touches = Input.touches.Select(t => new Touch { position = t.position, phase = TouchPhase.Ended }).ToArray();
            Input.held = false;
            Input.up = true;
            Frame();
            Input.touches = new Touch[0];
            Input.up = false;
        }

        public static void Tap(float x, float y) => Gesture(new[] { new Vector2(x, y) });

        /// <summary>Taps the centre of the collider of that name on screen; false when there is none.</summary>
        public static bool Tap(string name)
        {
            var p = Object.FindObjectsOfType<Collider>().Where(c => c.name == name)
                .Select(c => Camera.main.WorldToScreenPoint(c.transform.position))
                .Where(s => s.z > 0 && s.x >= 0 && s.y >= 0 && s.x < Screen.width && s.y < Screen.height).ToList();
            if (p.Count == 0) return false;
            Tap(p[0].x, p[0].y);
            return true;
        }

        public static void Drag(float x1, float y1, float x2, float y2, int steps = 10) =>
            Gesture(Enumerable.Range(0, steps + 1).Select(k => new[] { new Vector2(x1 + (x2 - x1) * k / steps, y1 + (y2 - y1) * k / steps) }).ToArray());

        public static void Pinch(float x, float y, float d1, float d2, int steps = 10) =>
            Gesture(Enumerable.Range(0, steps + 1).Select(k =>
            {
                float h = (d1 + (d2 - d1) * k / steps) / 2;
                return new[] { new Vector2(x - h, y), new Vector2(x + h, y) };
            }).ToArray());

        public static void Key(KeyCode key, int frames)
        {
            Input.keys.Add(key);
            for (int i = 0; i < frames; i++) { if (i == 0) Input.keysDown.Add(key); Frame(); Input.keysDown.Clear(); }
            Input.keys.Remove(key);
        }

        /// <summary>Types into the GUI field that has the focus (the one under the last tap), in one frame.</summary>
        public static void Type(string text) { GUI.typed = text; Frame(); GUI.typed = null; }

        public static string Dump()
        {
            var s = new StringBuilder($"scene {Scene}, frame {Time.frameCount}\n");
            foreach (var o in objects.Where(o => o.transform.parent == null).ToList()) DumpObject(s, o, o.name);
            s.Append("GUI:\n");
            foreach (var g in GUI.drawn) s.Append("  ").Append(g).Append('\n');
            s.Append("PlayerPrefs:\n");
            foreach (var p in PlayerPrefs.values.OrderBy(p => p.Key, StringComparer.Ordinal)) s.Append($"  {p.Key} = {p.Value}\n");
            return s.ToString();
        }

        static void DumpObject(StringBuilder s, GameObject o, string path)
        {
            s.Append("  ").Append(path);
            var text = o.GetComponent<TextMesh>();
            if (text != null) s.Append(" text \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            var r = o.GetComponent<Renderer>();
            if (r != null) s.Append(" material ").Append(r.sharedMaterial);
            var mesh = o.GetComponent<MeshFilter>()?.mesh;
            if (mesh != null && mesh.vertices.Length > 0) s.Append($" mesh {mesh.vertices.Length} vertices {mesh.triangles.Length / 3} triangles");
            s.Append(" at ").Append(o.transform.position).Append(" angles ").Append(o.transform.localEulerAngles).Append(" scale ").Append(o.transform.localScale);
            var c = o.GetComponent<Collider>();
            var cam = Camera.main;
            if (c != null && cam != null)
            {
                var corners = new[] { (-0.5f, -0.5f), (0.5f, -0.5f), (-0.5f, 0.5f), (0.5f, 0.5f) }
                    .Select(p => cam.WorldToScreenPoint(o.transform.TransformPoint(new Vector3(p.Item1, p.Item2, 0)))).ToList();
                float x0 = corners.Min(p => p.x), x1 = corners.Max(p => p.x), y0 = corners.Min(p => p.y), y1 = corners.Max(p => p.y);
                if (corners.All(p => p.z > 0) && x1 > 0 && y1 > 0 && x0 < Screen.width && y0 < Screen.height)
                    s.Append(" screen ").Append(new Rect(x0, y0, x1 - x0, y1 - y0));
            }
            s.Append('\n');
            foreach (var child in o.transform.children.ToList()) DumpObject(s, child.gameObject, path + "/" + child.name);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { None, Return, Space, UpArrow, DownArrow, RightArrow, LeftArrow, JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3 }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static bool held, up;
        internal static Vector2 pos;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition => pos;
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        /// <summary>
        /// Reads only the arrow keys and jumps straight to -1, 0 or 1, and any other axis name
        /// gives 0. Unity smooths these axes and throws an ArgumentException for an axis that is
        /// not set up.
        /// </summary>
        public static float GetAxis(string axisName) =>
            axisName == "Horizontal" ? (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0)
            : axisName == "Vertical" ? (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0) : 0;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/30 s per frame, so Time.time is 1 after 30 frames. In Unity it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime => 1f / 30;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920x1080 in this stub, while Unity reports the size of the actual screen or
        /// window.
        /// </summary>
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class AsyncOperation
    {
        /// <summary>
        /// Always done here. A Unity AsyncOperation can be unfinished, so a coroutine yielding one
        /// waits in Unity but resumes on the next frame in this stub.
        /// </summary>
        public virtual bool isDone => true;
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.LoadScene(name);
        /// <summary>
        /// Only logs the URL, while Unity opens it in the browser or the app that handles it.
        /// </summary>
        public static void OpenURL(string url) => Host.Print("OpenURL " + url);
        /// <summary>
        /// Empty here, while Unity's Application.Unload unloads the Unity runtime.
        /// </summary>
        public static void Unload() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.Print(message?.ToString() ?? "Null");
        public static void LogError(object message) => Host.Print("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept only in memory until Host.Reset, while Unity writes PlayerPrefs to disk so they
        /// outlive the run.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            bool found = false;
            foreach (var c in Object.FindObjectsOfType<Collider>())
                if (c.Hit(ray, out var h) && h.distance <= maxDistance && (!found || h.distance < hitInfo.distance)) { hitInfo = h; found = true; }
            return found;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Reads Resources/ in the build output: .txt, .png, .jpg, .mat or .prefab (one component a line).</summary>
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var cached)) return cached;
            string file = new[] { ".txt", ".png", ".jpg", ".mat", ".prefab" }
                .Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            string name = Path.GetFileName(path);
            Object asset;
            switch (Path.GetExtension(file))
            {
                case ".txt": asset = new TextAsset { bytes = File.ReadAllBytes(file), name = name }; break;
                case ".mat": asset = ReadMaterial(name, File.ReadAllLines(file)); break;
                case ".prefab":
                    var template = new GameObject(name, false);
                    foreach (var line in File.ReadAllLines(file).Where(l => l.Trim() != "" && !l.StartsWith("#")))
                    {
                        var part = line.Trim().Split(' ', 2);
                        var c = (Component)Activator.CreateInstance(System.Type.GetType("UnityEngine." + part[0], true));
                        if (c is Renderer r && part.Length > 1) r.initialMaterial = part[1];
                        template.AddComponent(c);
                    }
                    asset = template;
                    break;
                default: asset = WWW.Decode(File.ReadAllBytes(file), name); break;
            }
            return loaded[path] = asset;
        }

        /// <summary>A material in text: its name, then lines "color R G B A".</summary>
        internal static Material ReadMaterial(string name, IEnumerable<string> lines)
        {
            var m = new Material((Shader)null) { name = name };
            foreach (var l in lines.Select(l => l.Trim().Split(' ')).Where(l => l[0] == "color" && l.Length == 5))
                m.color = new Color(F(l[1]), F(l[2]), F(l[3]), F(l[4]));
            return m;
        }
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>
        /// Unloads nothing and returns an operation that is already done, unlike Unity, which frees
        /// unused assets in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle(), textField = new GUIStyle();
    }

    /// <summary>Records what is drawn in the frame; a text field returns what was typed while it has the focus.</summary>
    public static class GUI
    {
        internal static readonly List<string> drawn = new List<string>();
        public static IReadOnlyList<string> Drawn => drawn;
        internal static Vector2 focus = new Vector2(-1, -1);
        internal static string typed;
        static GUISkin _skin;
        static readonly GUISkin defaultSkin = new GUISkin();

        public static GUISkin skin { get => _skin ?? defaultSkin; set => _skin = value; }
        public static Color color = Color.white;

        static string Tint => color.r == 1 && color.g == 1 && color.b == 1 && color.a == 1 ? "" : " " + color;
        /// <summary>
        /// Only adds a line to the frame's record and ignores scaleMode and alphaBlend, while Unity
        /// draws the texture.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) =>
            drawn.Add($"DrawTexture {position} {image?.ToString() ?? "null"}{Tint}");
        public static void Label(Rect position, string text) => drawn.Add($"Label {position} \"{text?.Replace("\n", "\\n")}\"{Tint}");
        public static string TextField(Rect position, string text, int maxLength) => Field("TextField", position, text, maxLength, false);
        /// <summary>
        /// The record shows '*' for each character whatever maskChar is, while Unity masks with
        /// maskChar.
        /// </summary>
        public static string PasswordField(Rect position, string password, char maskChar, int maxLength) => Field("PasswordField", position, password, maxLength, true);

        static string Field(string kind, Rect position, string text, int maxLength, bool hidden)
        {
            if (typed != null && position.Contains(focus))
            {
                text = text + typed;
                if (text.Length > maxLength) text = text.Substring(0, maxLength);
                typed = null;
            }
            drawn.Add($"{kind} {position} \"{(hidden ? new string('*', text.Length) : text)}\"");
            return text;
        }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

    public static class Handheld
    {
        /// <summary>
        /// Logs the path and returns true without playing anything, while Unity plays the movie
        /// full screen.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Host.Print("PlayFullScreenMovie " + path);
            return true;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Only logs the name, while Unity writes a PNG file of the screen.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Host.Print("CaptureScreenshot " + filename);
    }

    public static class Caching
    {
        public static bool ready => true;
        /// <summary>
        /// Clears nothing and reports success, while Unity deletes the cached files.
        /// </summary>
        public static bool ClearCache() => true;
    }
}

namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Host.LoadScene(sceneName);
    }
}

// The scripts name these namespaces in using directives; each needs one type to exist.
namespace UnityEngine.UI
{
    public class Text : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
