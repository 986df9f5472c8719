// Stand-in for the Unity engine (UnityEngine.dll): time, input, screen, application, saved
// preferences, resources, assets, animators and audio, with only the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime, fixedDeltaTime, time;
    }

    public enum KeyCode { None, Space, LeftArrow, RightArrow, LeftControl, Escape }

    /// <summary>The state the host set for this frame (see Engine.Mouse and Engine.KeyDown).</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        internal static bool mouseDown, mouseUp;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>();

        /// <summary>
        /// Only button 0 is modelled here, so any other button never reports a press, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }

        internal static void EndFrame()
        {
            mouseDown = mouseUp = false;
            keysDown.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, settable values here, while in Unity they are read-only and come from
        /// the device's display.
        /// </summary>
        public static int width = 640, height = 1136;
        public static float dpi = 326;
        public static bool fullScreen = true;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static int targetFrameRate = -1;
        /// <summary>
        /// Tests can set this field to cut the network, whereas Unity's property is read-only and
        /// reports the device.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName = "";
        /// <summary>Set by Quit; the host stops.</summary>
        public static bool isQuitting;

        public static void Quit() { isQuitting = true; Debug.Log("[Application] Quit"); }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
    }

    public static class Random
    {
        // The setting UNITY_RANDOM_SEED makes a run repeat its draws.
        private static readonly System.Random random = int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out var seed) ? new System.Random(seed) : new System.Random();
        public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
        /// <summary>
        /// NextDouble stays below 1, so max itself is never drawn here, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)Math.Floor(f); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>Kept in a file: setting FilePath reads that file, and each write saves it.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private static string filePath;

        public static string FilePath
        {
            get { return filePath ?? (FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt"); }
            set {
                filePath = value;
                values.Clear();
                if (!File.Exists(value)) return;
                foreach (var line in File.ReadAllLines(value)) {
                    int tab = line.IndexOf('\t');
                    if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return FilePath != null && values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return FilePath != null && values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        /// <summary>
        /// Each set rewrites the whole file at once, while Unity writes PlayerPrefs to disk only on
        /// Save or when the application quits.
        /// </summary>
        public static void SetString(string key, string value)
        {
            var path = FilePath;
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>Loads from a Resources folder (Root): .txt as TextAsset, .png as Sprite; the same asset each time.</summary>
    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load<Object>(path); }

        public static T Load<T>(string path) where T : Object
        {
            // Only .txt and .png files are found here, whereas Unity loads any imported asset type
            // by path.
            foreach (var ext in new[] { ".txt", ".png" }) {
                var file = Path.Combine(Root, path + ext);
                if (!File.Exists(file)) continue;
                if (!loaded.TryGetValue(file, out var asset)) {
                    var name = Path.GetFileName(path);
                    asset = ext == ".txt" ? new TextAsset { name = name, text = File.ReadAllText(file) } : new Sprite(name);
                    loaded[file] = asset;
                }
                if (asset is T t) return t;
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        private float played;

        public void Play()
        {
            isPlaying = clip != null;
            played = 0;
        }

        public void Stop() { isPlaying = false; }

        internal void Advance(float deltaTime)
        {
            played += deltaTime;
            if (isPlaying && !loop && played >= clip.length) isPlaying = false;
        }
    }

    /// <summary>A controller as the scene sets it: the default state and timed transitions between states.</summary>
    public class RuntimeAnimatorController
    {
        public string defaultState;
        internal readonly Dictionary<string, KeyValuePair<string, float>> transitions = new Dictionary<string, KeyValuePair<string, float>>();
        internal readonly HashSet<string> hiding = new HashSet<string>();
        internal readonly Dictionary<string, GameObject[]> showing = new Dictionary<string, GameObject[]>();

        public RuntimeAnimatorController(string defaultState) { this.defaultState = defaultState; }

        /// <summary>After the given seconds in state from, the animator moves on to state to.</summary>
        public RuntimeAnimatorController Then(string from, string to, float seconds)
        {
            transitions[from] = new KeyValuePair<string, float>(to, seconds);
            return this;
        }

        /// <summary>Entering the state hides the animator's object, as a clip that keys its active flag.</summary>
        public RuntimeAnimatorController Hides(string state)
        {
            hiding.Add(state);
            return this;
        }

        /// <summary>Entering the state, by a transition or by Play, shows the objects, as a clip that keys their active flags.</summary>
        public RuntimeAnimatorController Shows(string state, params GameObject[] objects)
        {
            showing[state] = objects;
            return this;
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public int shortNameHash { get { return Animator.StringToHash(state); } }
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;
        private string state;
        private float stateTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; ResetState(); }
        }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            Show();
        }

        /// <summary>An animator that is not active plays no state.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(isActiveAndEnabled ? state : null); }

        /// <summary>FNV-1a over the name, the same number for the same name in every run.</summary>
        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }

        internal void ResetState()
        {
            state = controller == null ? null : controller.defaultState;
            stateTime = 0;
        }

        internal void Advance(float deltaTime)
        {
            stateTime += deltaTime;
            if (controller != null && state != null && controller.transitions.TryGetValue(state, out var next) && stateTime >= next.Value) {
                state = next.Key;
                stateTime = 0;
                if (controller.hiding.Contains(state)) gameObject.SetActive(false);
                Show();
            }
        }

        private void Show()
        {
            if (controller != null && controller.showing.TryGetValue(state, out var objects)) {
                foreach (var o in objects) o.SetActive(true);
            }
        }
    }

    public class Camera : Behaviour { }

    public class Canvas : Behaviour { }

    public class Collider2D : Behaviour { }
}
