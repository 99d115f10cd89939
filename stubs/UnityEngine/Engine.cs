// A stand-in for the Unity engine (not Unity): the frame loop that the host runs, and the engine's static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// The host's side of the engine: it registers the levels and assets, loads a level and runs the frames.
    /// </summary>
    public static class Engine {
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingLevel;

        public static string level { get; private set; }
        public static bool quit;

        /// <summary>The active objects of the level, in the order they were made.</summary>
        public static IEnumerable<GameObject> objects => Live<Transform>().Select(t => t.gameObject);

        /// <summary>An asset is no level object: Resources.Load finds it, Instantiate copies it.</summary>
        public static void AddAsset(string name, GameObject asset) {
            assets[name] = asset;
            Detach(asset.transform);
        }

        static void Detach(Transform transform) {
            components.RemoveAll(c => c.gameObject == transform.gameObject);
            foreach (var child in transform.children) {
                Detach(child);
            }
        }

        /// <summary>Destroys every object of the level, then builds the level registered under name.</summary>
        public static void Load(string name) {
            foreach (var component in components) {
                component.destroyed = component.gameObject.destroyed = true;
            }
            components.Clear();
            pendingLevel = null;
            level = name;
            Console.WriteLine("level " + name + " loaded");
            levels[name]();
        }

        /// <summary>One frame with these keys held: Awake, Start, physics, Update, LateUpdate, then a level load.</summary>
        public static void Frame(params KeyCode[] held) {
            Input.last = Input.held;
            Input.held = new HashSet<KeyCode>(held);
            Time.frameCount++;
            Time.deltaTime = Time.timeScale / 60f;
            Time.time += Time.deltaTime;

            foreach (var script in Live<MonoBehaviour>().Where(s => !s.awoken)) {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.awoken && !s.started)) {
                script.started = true;
                script.routine = Send(script, "Start") as IEnumerator;
                StepRoutine(script);
            }
            Physics.Step();
            foreach (var script in Live<MonoBehaviour>().Where(s => s.started)) {
                Send(script, "Update");
                StepRoutine(script);
            }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.started)) {
                Send(script, "LateUpdate");
            }
            if (pendingLevel != null) {
                Load(pendingLevel);
            }
        }

        static void StepRoutine(MonoBehaviour script) {
            if (script.routine != null && !script.routine.MoveNext()) {
                script.routine = null;
            }
        }

        internal static List<T> Live<T>() where T : Component =>
            components.OfType<T>().Where(c => c.gameObject.activeInHierarchy).ToList();

        internal static void Send(GameObject target, string message, object argument) {
            foreach (var script in target.GetComponents<MonoBehaviour>()) {
                Send(script, message, argument);
            }
        }

        // Calls the script's method of that name, found on its class or a base class, private ones included.
        static object Send(MonoBehaviour script, string message, params object[] arguments) {
            if (script.destroyed || !script.gameObject.activeInHierarchy) {
                return null;
            }
            var key = (script.GetType(), message);
            if (!messages.TryGetValue(key, out var method)) {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var type = key.Item1; method == null && type != null; type = type.BaseType) {
                    method = type.GetMethod(message, flags);
                }
                messages[key] = method;
            }
            return method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
    }

    public static class Time {
        public static int frameCount { get; internal set; }
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        // Kept across level loads, as in Unity.
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { A, D, W, S, E, J, L, I, K, O, P, R, Z, Space, Escape }

    public static class Input {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    }

    public static class Application {
        // The level loads at the end of the frame.
        public static void LoadLevel(string name) {
            Engine.pendingLevel = name;
        }

        public static void Quit() {
            Engine.quit = true;
            Console.WriteLine("quit");
        }
    }

    public static class Resources {
        public static Object Load(string path) => Engine.assets.GetValueOrDefault(path);
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }
}
