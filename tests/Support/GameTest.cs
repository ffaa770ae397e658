using System;
using System.IO;
using FoodTruckHost;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FoodTruck.Tests
{
    /// <summary>
    /// Each test starts from a clean engine with the start's scenes and prefabs registered, a
    /// fresh PlayerPrefs file and the career as the game's first start leaves it (what
    /// BMApplicationData.Awake/Start do on a first run), with English texts.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "foodtruck-" + Guid.NewGuid().ToString("N") + ".txt");

        protected GameTest()
        {
            EngineHost.Reset();
            EngineHost.SetPlayerPrefsFile(prefsFile);
            Scenes.RegisterStart();
            BMUserCareer.Initialize();
            BMUserCareer.Reset();
            BMUserCareer.Load();
            BMUserCareer.languageId = BMUserCareer.BMLanguageType.English;
            LoadTexts(BMUserCareer.languageId);
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            File.Delete(prefsFile);
        }

        protected static void LoadTexts(int languageId)
        {
            BMLanguagePack.Create(new MemoryStream((Resources.Load("sm_gameTexts") as TextAsset).bytes), languageId);
        }

        /// <summary>Registers a scene builder and loads that scene (Single unless additive), one frame later its objects have started.</summary>
        protected static void LoadScene(string name, Action build, bool additive = false)
        {
            EngineHost.RegisterScene(name, build);
            SceneManager.LoadScene(name, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            Frames(1);
        }

        protected static void Frames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
                EngineHost.Step(deltaTime);
        }

        protected static void Run(float seconds)
        {
            EngineHost.Run(seconds);
        }

        protected static bool IsLoaded(string scene)
        {
            return SceneManager.GetSceneByName(scene).isLoaded;
        }

        /// <summary>Calls a message such as OnMouseDown, or an animation event, as the host would.</summary>
        protected static void Send(Component target, string message)
        {
            EngineHost.SendMessage(target.gameObject, message);
        }

        protected static GameObject New(string name, Transform parent = null)
        {
            return Scenes.New(name, parent);
        }

        protected static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return Scenes.Add<T>(name, parent);
        }

        protected static void Set(object target, string field, object value)
        {
            Scenes.Set(target, field, value);
        }

        protected static void NoErrors()
        {
            Assert.Empty(EngineHost.Errors);
        }
    }
}
