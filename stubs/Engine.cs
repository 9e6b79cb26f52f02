// A plain stand-in for the Unity engine, written from the game scripts' calls: the player loop that
// the host runs a frame at a time, scenes, time, the cursor, the log and the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new();
        public static List<Action> scenes = new();
        public static List<string> screen = new();
        internal static List<Coroutine> coroutines = new();
        internal static List<(GameObject obj, float time)> destroys = new();
        internal static int? sceneToLoad;

        // Brings an object and its children into play: Awake, then OnEnable, for each component.
        public static void Play(GameObject root)
        {
            var all = root.GetComponentsInChildren<Transform>().Select(t => t.gameObject).ToList();
            foreach (var g in all) { g.inPlay = true; objects.Add(g); }
            foreach (var c in all.SelectMany(g => g.components).ToList()) Wake(c);
        }

        internal static void Wake(Component c)
        {
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
        }

        static void Call(Component c, string message) =>
            c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(c, null);

        /// <summary>
        /// FixedUpdate runs exactly once per Frame, before Update and with the same step, whereas
        /// Unity runs it on its own fixed timestep, zero or more times per frame.
        /// </summary>
        public static void Frame(float step = 1f / 60)
        {
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            var live = objects.SelectMany(g => g.components).OfType<Behaviour>().ToList();
            foreach (var b in live.Where(b => !b.started && b && b.enabled)) { b.started = true; Call(b, "Start"); }
            foreach (var message in new[] { "FixedUpdate", "Update" })
                foreach (var b in live.Where(b => b && b.enabled)) Call(b, message);
            foreach (var co in coroutines.ToList())
                if (!co.owner) coroutines.Remove(co);
                else if (Time.time >= co.wake) co.Step();
            screen.Clear();
            foreach (var b in live.Where(b => b && b.enabled)) Call(b, "OnGUI");
            foreach (var d in destroys.Where(d => Time.time >= d.time).ToList()) { destroys.Remove(d); Kill(d.obj); }
            if (sceneToLoad is int index) { sceneToLoad = null; Load(index); }
        }

        // Destroys every object of the level and builds the scene registered under that index.
        public static void Load(int index)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Kill(g);
            destroys.Clear();
            coroutines.Clear();
            scenes[index]();
        }

        /// <summary>
        /// Kill sends OnDisable and marks the objects destroyed but never calls OnDestroy, which
        /// Unity sends to destroyed components.
        /// </summary>
        static void Kill(GameObject obj)
        {
            if (!obj) return;
            foreach (var g in obj.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
            {
                foreach (var b in g.components.OfType<Behaviour>()) if (b.enabled && g.inPlay) Call(b, "OnDisable");
                foreach (var c in g.components) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            obj.transform.parent?.children.Remove(obj.transform);
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1f;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class GUILayout
    {
        public static void Label(string text) => Engine.screen.Add(text);
    }

    // Editor drawing only compiles here: it is not run.
    public struct Color
    {
        /// <summary>
        /// Color.red here is the struct's default with all fields zero, whereas Unity's is opaque
        /// red.
        /// </summary>
        public static Color red;
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
