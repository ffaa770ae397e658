/*
 * Builds the objects of the Init, MainMenu and MenuBar scenes and of the SoundsManager prefab in
 * plain code, and registers each builder with EngineHost under its name. Because of that
 * registration, loading a scene or prefab by that name runs the matching builder. RegisterStart
 * must therefore run before the first SceneManager.LoadScene. The MainMenu and MenuBar builders
 * also store the component they build in static fields, and a later build overwrites them. Program
 * reads those fields once the frames have been stepped.
 */
using System;
using System.Reflection;
using GalleNo;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace FoodTruckHost
{
    /// <summary>
    /// Plays the part of Unity's scenes and prefabs for the start: the Init, MainMenu and MenuBar
    /// scenes and the SoundsManager prefab, built in plain code. Art is blank.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The main menu and its bar as last built, for the start to print.</summary>
        public static BMMainMenuScreen MainMenu;
        /// <summary>
        /// Stays null until the MenuBar scene has been built; Program then prints "-" for the
        /// money.
        /// </summary>
        public static BMMenuBar MenuBar;

        /// <summary>
        /// The keys come from BMScenesList, so they match the names passed to
        /// SceneManager.LoadScene exactly.
        /// </summary>
        public static void RegisterStart()
        {
            EngineHost.RegisterPrefab("SoundsManager", SoundsManagerPrefab);
            EngineHost.RegisterScene(BMScenesList.Init, BuildInit);
            EngineHost.RegisterScene(BMScenesList.MainMenu, BuildMainMenu);
            EngineHost.RegisterScene(BMScenesList.MenuBar, BuildMenuBar);
        }

        /// <summary>
        /// SetParent with worldPositionStays false keeps the new object's local position, rotation
        /// and scale as they are; with no parent the object stays at the scene root.
        /// </summary>
        public static GameObject New(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// Each component gets a child object of its own, named after the given name.
        /// </summary>
        public static T Add<T>(string name, Transform parent = null) where T : Component
        {
            return New(name, parent).AddComponent<T>();
        }

        /// <summary>A music pack and a sound pack with one AudioSource a SoundsName name, each with a blank clip of that name.</summary>
        public static GameObject SoundsManagerPrefab()
        {
            GameObject root = New("SoundsManager");
            root.AddComponent<AudioListener>();
            SoundsManager manager = root.AddComponent<SoundsManager>();
            AudioMixer mixer = new AudioMixer();
            manager.musicGroup = new AudioMixerGroup(mixer, "Music");
            manager.soundGroup = new AudioMixerGroup(mixer, "Sound");
            manager.musicVolumeID = "MusicVolume";
            manager.soundVolumeID = "SoundVolume";
            manager.musicPack = New("MusicPack", root.transform);
            manager.soundPack = New("SoundPack", root.transform);
            // Reflection finds every public static field of SoundsName, const fields included, and
            // adds one AudioSource for each. Each field must hold a string, or the cast below
            // throws.
            foreach (FieldInfo field in typeof(SoundsName).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                string name = (string)field.GetValue(null);
                // The prefix test is ordinal and case-sensitive. So music_menu goes to the music
                // pack and loops, while background_menu goes to the sound pack and plays once.
                bool music = name.StartsWith("music_", StringComparison.Ordinal);
                AudioSource source = (music ? manager.musicPack : manager.soundPack).AddComponent<AudioSource>();
                // One second of silence: 44100 samples, one channel, 44100 Hz, not streamed. The
                // clip is named after the sound, which is the name a lookup by clip name would
                // find.
                source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
                source.loop = music;
            }
            return root;
        }

        static void BuildInit()
        {
            New("ApplicationData").AddComponent<BMApplicationData>();
            BMSplashScreen splash = New("Splash").AddComponent<BMSplashScreen>();
            // bg is not public, so it is set by reflection through Set, while txt is assigned
            // directly.
            Set(splash, "bg", Add<RectTransform>("Background", splash.transform));
            splash.txt = Add<Text>("Text", splash.transform);
        }

        static void BuildMainMenu()
        {
            // The menu is kept in the local variable for filling its fields and in MainMenu for
            // Program.
            BMMainMenuScreen menu = MainMenu = New("MainMenu").AddComponent<BMMainMenuScreen>();
            menu.interiorUpgradeProgress = Add<Image>("InteriorUpgradeProgress", menu.transform);
            menu.kitchenUpgradeProgress = Add<Image>("KitchenUpgradeProgress", menu.transform);
            menu.newIngredient = New("NewIngredient", menu.transform);
            menu.blindAnimator = Add<Animator>("Blind", menu.transform);
            menu.carLightsAnimator = Add<Animator>("CarLights", menu.transform);
        }

        static void BuildMenuBar()
        {
            BMMenuBar bar = MenuBar = New("MenuBar").AddComponent<BMMenuBar>();
            bar.moneyText = Add<Text>("Money", bar.transform);
            bar.moneyIcon = Add<RectTransform>("MoneyIcon", bar.transform);
            // The bar keeps its buttons as GameObjects, so only the object of each Button is
            // stored.
            bar.exitButton = Add<Button>("Exit", bar.transform).gameObject;
            bar.backButton = Add<Button>("Back", bar.transform).gameObject;
            bar.settingsButton = Add<Button>("Settings", bar.transform).gameObject;
        }

        /// <summary>Sets a private [SerializeField] field, as the scene file would.</summary>
        public static void Set(object target, string field, object value)
        {
            // GetField returns null when no field of that exact, case-sensitive name is declared
            // on the type or publicly inherited, and the SetValue call then throws
            // NullReferenceException. A private field of a base class is not found this way.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}
