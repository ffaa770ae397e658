// Stand-in for Unity: the host side of the engine stand-in (not part of Unity's API). host/ and the
// tests use it to step frames, register scene builders and prefabs, set input, screen and language,
// choose the PlayerPrefs file and reset all engine state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Destroys everything and puts every engine value back to its start.
        public static void Reset()
        {
            Engine.Reset();
            Resources.prefabs.Clear();
            Time.Reset();
            Input.Reset();
            QualitySettings.Reset();
            PlayerPrefs.UseFile(null);
            Screen.width = 1280;
            Screen.height = 720;
            Screen.dpi = 96f;
            Screen.fullScreen = true;
            Application.systemLanguage = SystemLanguage.English;
            Application.quitCalled = false;
            Debug.logs.Clear();
            Debug.errors.Clear();
        }

        // One frame: time, Start, FixedUpdate steps, Update, tweens, coroutines, invokes, end of
        // frame, destroys, then scene loads and unloads.
        public static void Step(float deltaTime)
        {
            Engine.Step(deltaTime);
        }

        // Steps until that much unscaled time has passed.
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Step(deltaTime);
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.RegisterSceneBuilder(name, build);
        }

        // Runs build at once in prefab mode: what it creates belongs to no scene and gets no messages.
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            bool previous = Engine.prefabMode;
            Engine.prefabMode = true;
            try
            {
                Resources.prefabs[path] = build();
            }
            finally
            {
                Engine.prefabMode = previous;
            }
        }

        public static void SetPlayerPrefsFile(string path)
        {
            PlayerPrefs.UseFile(path);
        }

        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.width = width;
            Screen.height = height;
            Screen.dpi = dpi;
        }

        public static void SetLanguage(SystemLanguage language)
        {
            Application.systemLanguage = language;
        }

        public static void SetMouse(Vector3 position, bool leftButtonHeld)
        {
            Input.mouse = position;
            Input.leftButton = leftButtonHeld;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touches = touches ?? new Touch[0];
        }

        // GetKeyDown(key) is true during the next Step only.
        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void SendApplicationPause(bool paused)
        {
            Engine.SendToAll("OnApplicationPause", paused);
        }

        public static void SendApplicationFocus(bool focus)
        {
            Engine.SendToAll("OnApplicationFocus", focus);
        }

        // Calls the method of that name without parameters, whatever its access, on every
        // MonoBehaviour of the object (mouse messages, animation events); exceptions are logged.
        public static void SendMessage(GameObject go, string message)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                Engine.Send(mb, message);
        }

        // The name of the scene new objects go to (SceneManager.SetActiveScene), null before any load.
        public static string ActiveScene { get { return Engine.activeScene != null && Engine.activeScene.loaded ? Engine.activeScene.name : null; } }

        public static bool QuitCalled { get { return Application.quitCalled; } }
        public static IReadOnlyList<string> Logs { get { return Debug.logs; } }
        public static IReadOnlyList<string> Errors { get { return Debug.errors; } }
    }
}
