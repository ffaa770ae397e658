// Stand-in for Unity: plain replacements of Time, Debug, Application, Screen, Input, QualitySettings
// and SystemInfo (not Unity's code). The values come from EngineHost.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        static float scaledDelta, unscaledDelta, fixedAccumulator;
        internal static bool inFixedStep;
        internal static int frame;

        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Unity gives the fixed-step time when this is read inside a fixed step; here it is always
        /// the scaled time summed by Advance.
        /// </summary>
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static float unscaledDeltaTime { get { return unscaledDelta; } }

        internal static void Advance(float dt)
        {
            frame++;
            unscaledDelta = dt;
            scaledDelta = dt * timeScale;
            time += scaledDelta;
            realtimeSinceStartup += dt;
            fixedAccumulator += scaledDelta;
        }

        // True while one more fixed step fits in the scaled time gathered so far.
        internal static bool TakeFixedStep()
        {
            if (fixedDeltaTime <= 0f || fixedAccumulator < fixedDeltaTime - 1e-6f) return false;
            fixedAccumulator -= fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void Reset()
        {
            scaledDelta = unscaledDelta = fixedAccumulator = 0f;
            inFixedStep = false;
            frame = 0;
            fixedDeltaTime = 0.02f;
            time = 0f;
            realtimeSinceStartup = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug
    {
        internal static readonly List<string> logs = new List<string>();
        internal static readonly List<string> errors = new List<string>();

        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            logs.Add(text);
            Console.Out.WriteLine(text);
        }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            errors.Add(text);
            Console.Error.WriteLine(text);
        }

        public static void LogException(Exception exception)
        {
            errors.Add(exception.GetType().FullName + ": " + exception.Message);
            Console.Error.WriteLine(exception.ToString());
        }
    }

    public static class Application
    {
        internal static bool quitCalled;

        public static SystemLanguage systemLanguage { get; internal set; } = SystemLanguage.English;
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// Unity ends the application; this only sets quitCalled.
        /// </summary>
        public static void Quit()
        {
            quitCalled = true;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static float dpi { get; internal set; } = 96f;
        public static bool fullScreen { get; set; } = true;
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static bool leftButton;
        internal static Touch[] touches = new Touch[0];
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only the left button is ever reported down here, where Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && leftButton; }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // Keys the host pressed since the last frame are down during this frame only.
        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Reset()
        {
            mouse = new Vector3(0f, 0f, 0f);
            leftButton = false;
            touches = new Touch[0];
            pressed.Clear();
            down.Clear();
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
        internal static void Reset() { level = 0; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed numbers here, where Unity reports the device's memory in megabytes.
        /// </summary>
        public static int graphicsMemorySize { get { return 1024; } }
        public static int systemMemorySize { get { return 4096; } }
    }
}
