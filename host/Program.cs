using System;
using System.Globalization;
using System.IO;
using GalleNo.FoodTruck;
using GalleNo;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FoodTruckHost
{
    /// <summary>
    /// The start: plays Unity's part for the first scene. It loads Init, steps frames until the
    /// main menu is the active scene and Init is gone, prints what the main menu shows and exits.
    /// The career is kept in a PlayerPrefs file (the first argument, or one in the user's data folder).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string prefs = args.Length > 0 ? args[0]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FoodTruck", "playerprefs.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
            EngineHost.SetPlayerPrefsFile(prefs);
            EngineHost.SetScreen(1280, 720, 160);
            SystemLanguage language;
            string systemLanguage = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName;
            EngineHost.SetLanguage(Enum.TryParse(systemLanguage, out language) ? language : SystemLanguage.English);
            Scenes.RegisterStart();

            SceneManager.LoadScene(BMScenesList.Init);
            for (int frame = 0; frame < 60 * 60; frame++)
            {
                EngineHost.Step(1 / 60f);
                if (EngineHost.ActiveScene == BMScenesList.MainMenu && !SceneManager.GetSceneByName(BMScenesList.Init).isLoaded)
                    break;
            }
            // A second so the menu bar counts the shown money up to the balance.
            EngineHost.Run(1, 1 / 60f);

            BMMenuBar bar = Scenes.MenuBar;
            BMMainMenuScreen menu = Scenes.MainMenu;
            Console.WriteLine("Active scene: " + EngineHost.ActiveScene);
            Console.WriteLine("Money: " + (bar != null ? bar.moneyText.text : "-"));
            Console.WriteLine("Kitchen upgrade: " + (menu != null ? menu.kitchenUpgradeProgress.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "-"));
            Console.WriteLine("Language: " + BMUserCareer.languageId + " (" + BMLanguagePack.GetTranslatedString("TID_SURE_EXIT") + ")");
            return EngineHost.ActiveScene == BMScenesList.MainMenu ? 0 : 1;
        }
    }
}
