/*
 * xUnit tests that drive the game's menu scenes through a test engine host and check what each
 * screen shows and which scene it opens. Covered areas are career save and reload, the main menu
 * and its quit dialog, level select paging, the loading-to-goal handoff, settings, console codes,
 * sounds, level info and the shop popup. Every test works on shared static state: the career's
 * level array, static request flags, the sound manager and PlayerPrefs. Most tests set that state,
 * build or load a scene, then advance with Frames or Run before asserting. Dispose puts the static
 * requests back so one test's leftovers do not steer the next.
 */
using System.Collections.Generic;
using FoodTruckHost;
using GalleNo;
using GalleNo.FoodTruck;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace FoodTruck.Tests
{
    /// <summary>
    /// Relies on GameTest for scene loading, frame and time stepping (Frames, Run), Send and the
    /// NoErrors check that ends each test.
    /// </summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// The index is zero-based while BMUserCareer.currentLevel and the on-screen titles are
        /// one-based: currentLevel 3 pairs with Level(2), as the goal and level-info asserts show.
        /// </summary>
        static BMLevelInfo Level(int index) { return BMUserCareer.levelInfo[index]; }

        /// <summary>
        /// Writes straight into the shared static level entry without saving, so the change lasts
        /// only for the running test unless BMUserCareer.Save is called.
        /// </summary>
        static void Open(int index, int stars)
        {
            Level(index).available = true;
            Level(index).userStars = stars;
        }

        /// <summary>The game starting again on the same PlayerPrefs file: a new engine, the career as BMApplicationData loads it.</summary>
        void Restart()
        {
            // Order matters: the new engine must exist before the prefs file is pointed at it, and
            // the career is reset before Load so that anything Load does not read comes back as a
            // default instead of as the value the test set in memory.
            EngineHost.Reset();
            EngineHost.SetPlayerPrefsFile(prefsFile);
            Scenes.RegisterStart();
            StatisticsManager.Reset();
            BMUserCareer.Initialize();
            BMUserCareer.Reset();
            BMUserCareer.Load();
        }

        /// <summary>
        /// Reads the manager's private static "instance" by reflection and scans its AudioSource
        /// components for a playing source whose clip has the given name. Returns null when none is
        /// playing, which lets tests assert that a track has stopped.
        /// </summary>
        static AudioSource Playing(string clip)
        {
            SoundsManager manager = (SoundsManager)MenuScenes.GetStatic(typeof(SoundsManager), "instance");
            foreach (AudioSource source in manager.GetComponents<AudioSource>())
                if (source.clip != null && source.clip.name == clip && source.isPlaying) return source;
            return null;
        }

        // Job 2
        [Fact]
        public void CareerSavedThenLoadedAfterRestartKeepsEveryPart()
        {
            // Sets one value for each part of the career that is saved, then saves once and
            // restarts so that every assert below reads what Load restored.
            Open(1, 2);
            Level(1).userMoney = 150;
            Level(1).userTip = 12;
            Level(1).lostCustomers = 3;
            BMUserCareer.currentLevel = 2;
            UserCareer.Instance.AddMoney(640.5f);
            BMUserCareer.equipment[BMEquipmentParam.Fryer].Unlock(2);
            BMUserCareer.decorationUpgrade[BMDecorationParam.Chairs].Unlock(3);
            // The chairs get both Unlock(3) and SetCurrentLevel(3), while the fryer only gets
            // Unlock(2) yet is expected at current level 2 after the reload.
            BMUserCareer.decorationUpgrade[BMDecorationParam.Chairs].SetCurrentLevel(3);
            BMUserCareer.candyCurrNum = 4;
            BMUserCareer.tutorialPlateBuy = false;
            BMUserCareer.congratulationScreen = false;
            Tutorial.availableFryer = false;
            BMUserCareer.newUnlockList.Add(BMEquipmentParam.Warmer);
            BMUserCareer.languageId = BMUserCareer.BMLanguageType.French;
            BMUserCareer.totalGameplayTime = 321.5f;
            // After the restart, Dirt is expected to read 0.6, checked to three decimal places,
            // not the 0.8 added here.
            BMUserCareer.AddDirt(0.8f);
            Achievements.GetAchievement(AchievementType.Achi_2_1).AddValue(3);
            Achievements.GetAchievement(AchievementType.Achi_1).SetValue(1);
            // The achievement is set and then claimed, so after reload it must read completed with
            // no reward left to take.
            Achievements.GetAchievement(AchievementType.Achi_1).Claim();
            Achievements.GetAchievement(AchievementType.Achi_6).AddValue(2);
            StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).SetValue(17);
            // -80 is the level the settings screen uses for muted and 0 for on, as its test shows;
            // both values must survive the reload exactly.
            SoundsManager.MusicVolume = -80;
            SoundsManager.SoundVolume = -20;
            BMUserCareer.Save();

            Restart();

            Assert.True(Level(1).available);
            // Level(2) was never opened, so it must still be closed; this guards against the
            // reload opening levels by itself.
            Assert.False(Level(2).available);
            // Six ints in one assert, in this order: stars, money, tip, lost customers of
            // Level(1), then currentLevel and candy count.
            Assert.Equal(new[] { 2, 150, 12, 3, 2, 4 }, new[] { Level(1).userStars, Level(1).userMoney, Level(1).userTip, Level(1).lostCustomers, BMUserCareer.currentLevel, BMUserCareer.candyCurrNum });
            // Money is kept in whole coins.
            Assert.Equal(640f, UserCareer.Instance.Money);
            BMEquipmentParam fryer = BMUserCareer.equipment[BMEquipmentParam.Fryer];
            BMDecorationParam chairs = BMUserCareer.decorationUpgrade[BMDecorationParam.Chairs];
            Assert.True(fryer.GetCurrentLevel() == 2 && fryer.IsAvailable(2));
            Assert.True(chairs.GetCurrentLevel() == 3 && chairs.IsAvailable(3) && !chairs.IsAvailable(2));
            Assert.False(BMUserCareer.tutorialPlateBuy);
            // tutorialOvenBuy and Tutorial.availableWelcome were never touched and must come back
            // true, while the flags set to false stay false.
            Assert.True(BMUserCareer.tutorialOvenBuy);
            Assert.False(BMUserCareer.congratulationScreen);
            Assert.False(Tutorial.availableFryer);
            Assert.True(Tutorial.availableWelcome);
            Assert.Equal(new List<int> { BMEquipmentParam.Warmer }, BMUserCareer.newUnlockList);
            Assert.Equal(BMUserCareer.BMLanguageType.French, BMUserCareer.languageId);
            Assert.Equal(321.5f, BMUserCareer.totalGameplayTime);
            Assert.Equal(0.6f, BMUserCareer.Dirt, 3);
            Assert.Equal(3f, Achievements.GetAchievement(AchievementType.Achi_2_1).GetValue());
            Assert.True(Achievements.GetAchievement(AchievementType.Achi_1).IsCompleted());
            Assert.False(Achievements.GetAchievement(AchievementType.Achi_1).IsRewardAvailable());
            // Per-level progress is not kept.
            Assert.Equal(0f, Achievements.GetAchievement(AchievementType.Achi_6).GetValue());
            Assert.Equal(17f, StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).GetValue());
            Assert.Equal(-80f, SoundsManager.MusicVolume);
            Assert.Equal(-20f, SoundsManager.SoundVolume);
            NoErrors();
        }

        // Job 3
        [Fact]
        public void MainMenuBarCountsMoneyUpAndPlayOpensLevelSelectAfterTheShutter()
        {
            UserCareer.Instance.AddMoney(250);
            // The bar starts from 0 while the career holds 250, so the shown text has to count up
            // over time instead of jumping.
            BMMenuBar.SetMoney(0);
            SceneManager.LoadScene(BMScenesList.MainMenu);
            Frames(5);
            Assert.True(IsLoaded(BMScenesList.MenuBar));
            // Five frames after loading, the count-up has not finished; only after two seconds of
            // run time does the text read 250.
            Assert.NotEqual("250", Scenes.MenuBar.moneyText.text);
            Run(2);
            Assert.Equal("250", Scenes.MenuBar.moneyText.text);

            Scenes.MainMenu.PlayButton();
            // Play first starts the shutter animation; the scene switch waits for it: still
            // MainMenu at 1.4 s, LevelSelect by 1.6 s.
            Assert.True(Scenes.MainMenu.blindAnimator.GetCurrentAnimatorStateInfo(0).IsName("start"));
            Run(1.4f);
            Assert.Equal(BMScenesList.MainMenu, EngineHost.ActiveScene);
            Run(0.2f);
            Assert.Equal(BMScenesList.LevelSelect, EngineHost.ActiveScene);
            NoErrors();
        }

        [Fact]
        public void MainMenuButtonsAndBarBackOpenTheirScenes()
        {
            // Each entry pairs a target scene with the action that should open it. Settings is
            // reached through the menu bar's back button pressed on the main menu.
            var buttons = new (string scene, System.Action<BMMainMenuScreen> press)[]
            {
                (BMScenesList.Decoration, m => m.DecorationButton()),
                (BMScenesList.Achievements, m => m.AchievementsButton()),
                (BMScenesList.Statistics, m => m.StatisticsButton()),
                (BMScenesList.FoodUpgrade, m => m.KitchenButton()),
                (BMScenesList.Console, m => m.Console()),
                (BMScenesList.Settings, m => Scenes.MenuBar.BackButton()),
            };
            foreach (var button in buttons)
            {
                // Each press leaves the main menu, so it is reloaded on every pass and given two
                // frames to set up before the press.
                SceneManager.LoadScene(BMScenesList.MainMenu);
                Frames(2);
                button.press(Scenes.MainMenu);
                Frames(1);
                Assert.Equal(button.scene, EngineHost.ActiveScene);
            }
            NoErrors();
        }

        // BMYesNoScreen from the main menu's Escape
        [Fact]
        public void QuitDialogClosesOnNoAndSavesAndQuitsOnYes()
        {
            // Registers the test builder for the YesNo scene so that Escape can open it here.
            EngineHost.RegisterScene(BMScenesList.YesNo, MenuScenes.BuildYesNo);
            SceneManager.LoadScene(BMScenesList.MainMenu);
            Frames(2);
            // Money is added after loading but not saved, so the Money key in PlayerPrefs shows
            // whether an answer saved the career.
            UserCareer.Instance.AddMoney(75);

            EngineHost.PressKey(KeyCode.Escape);
            Frames(2);
            Assert.True(IsLoaded(BMScenesList.YesNo));
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"), MenuScenes.YesNo.windowText.text);
            Assert.Equal("Yes", MenuScenes.YesNo.yesText.text);
            // While the dialog is up, the main menu is disabled; each answer must enable it again.
            Assert.False(Scenes.MainMenu.IsEnable());

            // While the dialog is open the bar's back button answers no.
            Scenes.MenuBar.BackButton();
            Frames(1);
            Assert.False(IsLoaded(BMScenesList.YesNo));
            Assert.True(Scenes.MainMenu.IsEnable());
            Assert.False(EngineHost.QuitCalled);
            // The Money key still reads 0: answering no neither saves nor quits.
            Assert.Equal(0, PlayerPrefs.GetInt("Money"));

            EngineHost.PressKey(KeyCode.Escape);
            Frames(2);
            // Yes both saves, so Money reads 75, and calls quit; the dialog still closes and the
            // menu comes back.
            MenuScenes.YesNo.YesButton();
            Frames(1);
            Assert.True(EngineHost.QuitCalled);
            Assert.Equal(75, PlayerPrefs.GetInt("Money"));
            Assert.False(IsLoaded(BMScenesList.YesNo));
            Assert.True(Scenes.MainMenu.IsEnable());
            NoErrors();
        }

        /// <summary>
        /// Finds the active card child that is not the screen's main card, which is the copy used
        /// for the page-flip animation. Returns null when no flip is in progress.
        /// </summary>
        static LevelSelectCard Flipping(BMSelectLevelScreen screen)
        {
            foreach (Transform child in screen.transform)
            {
                LevelSelectCard card = child.GetComponent<LevelSelectCard>();
                if (card != null && card != screen.card && child.gameObject.activeSelf) return card;
            }
            return null;
        }

        // Job 4
        [Fact]
        public void LevelSelectShowsPagesOfLevelsWithStarsAndPlaysTheChosenLevel()
        {
            // Opens levels 0 to 6 with stars cycling 1, 2, 3: i=0 gets 1, i=2 gets 3, i=6 gets 1.
            // Level 7 is then opened with no stars as the newest one.
            for (int i = 0; i < 7; i++)
                Open(i, 1 + i % 3);
            Open(7, 0);
            // Clears the remembered selection so the opening page follows the career, not an
            // earlier test; Dispose clears it again.
            MenuScenes.SetStatic(typeof(BMSelectLevelScreen), "lastSelectedLevel", -1);
            LoadScene(BMScenesList.LevelSelect, MenuScenes.BuildLevelSelect);
            BMSelectLevelScreen screen = MenuScenes.LevelSelect;
            BMSelectLevelItem[] items = screen.card.items;

            // Opens on the page of the newest available level: levels 7 to 12.
            Assert.Equal("Select level", screen.titleText.text);
            // The newest open level is index 7, shown as 8, so the page of six runs 7 to 12:
            // items[0] is index 6, items[1] index 7 (open, 0 stars), items[2] index 8 (closed).
            Assert.Equal("7", items[0].levelNumber.text);
            Assert.Same(screen.stars[Level(6).userStars], items[0].stars.sprite);
            Assert.Same(screen.availableLevelBG, items[1].background.sprite);
            Assert.Same(screen.stars[0], items[1].stars.sprite);
            Assert.True(items[1].button.interactable);
            Assert.False(items[2].button.interactable);
            Assert.False(items[2].levelNumber.gameObject.activeSelf);
            Assert.Same(screen.unavailableLevelBG, items[2].background.sprite);
            // Both arrows show on a middle page; on the first page the left one is hidden.
            Assert.True(screen.arrowLeft.activeSelf && screen.arrowRight.activeSelf);

            // Going forward, the main card shows the new page at once, and EventHide only ends the
            // flipping copy.
            screen.NextCard();
            Assert.Equal("13", items[0].levelNumber.text);
            Send(Flipping(screen), "EventHide");
            // Going back, the main card changes when the flipping copy's animation ends.
            screen.PrevCard();
            Assert.Equal("13", items[0].levelNumber.text);
            Send(Flipping(screen), "EventHide");
            Assert.Equal("7", items[0].levelNumber.text);
            screen.PrevCard();
            Send(Flipping(screen), "EventHide");
            // On the first page items[2] is level 3, Level(2), which was opened with 3 stars.
            Assert.Equal("1", items[0].levelNumber.text);
            Assert.Same(screen.stars[Level(2).userStars], items[2].stars.sprite);
            Assert.False(screen.arrowLeft.activeSelf);
            // After its EventHide, no flipping copy is left active.
            Assert.Null(Flipping(screen));

            // Clicking the third item on page one sets the one-based currentLevel to 3 and goes to
            // Loading.
            items[2].button.onClick.Invoke();
            Frames(1);
            Assert.Equal(3, BMUserCareer.currentLevel);
            Assert.Equal(BMScenesList.Loading, EngineHost.ActiveScene);
            NoErrors();
        }

        // Job 5
        [Fact]
        public void LoadingHandsOverToGameplayAndGoalShowsTheLevelGoalThenUnpauses()
        {
            BMUserCareer.currentLevel = 3;
            UIScreen hud = null;
            BMGoalScreen goal = null;
            // The builders capture the objects they create so the test can reach the HUD and goal
            // screen after the loading screen has loaded them.
            EngineHost.RegisterScene(BMScenesList.Gameplay, () => hud = Add<UIScreen>("Hud"));
            EngineHost.RegisterScene(BMScenesList.Goal, () =>
            {
                goal = Add<BMGoalScreen>("Goal");
                goal.anim = goal.gameObject.AddComponent<Animator>();
                goal.titleText = Add<Text>("Title", goal.transform);
                goal.goalText = Add<Text>("Goal", goal.transform);
            });
            LoadScene(BMScenesList.Loading, () => Add<BMLoadingScreen>("Loading"));
            // Bounded at 20 frames; if Gameplay never loads, hud stays null and the steps below
            // fail.
            for (int i = 0; i < 20 && !IsLoaded(BMScenesList.Gameplay); i++)
                Frames(1);
            // What the HUD does when it is first enabled: it disables itself under the goal.
            UIScreen.currentScreen = hud;
            hud.DisableScreen();
            SceneManager.LoadScene(BMScenesList.Goal, LoadSceneMode.Additive);
            Frames(1);
            Assert.True(IsLoaded(BMScenesList.Loading));
            // While Loading is still up, the game is paused, the goal text holds the first star
            // score of Level(2), and the goal animator is held at speed 0.
            Assert.True(BMGameplayManager.pause);
            Assert.Equal("Level 3", goal.titleText.text);
            Assert.Equal("" + Level(2).starsScore[0], goal.goalText.text);
            Assert.Equal(0f, goal.anim.speed);

            // After a second, Loading is gone, the animator runs its "In" state at speed 1, and
            // the game stays paused until the goal closes.
            Run(1);
            Assert.Equal(BMScenesList.Gameplay, EngineHost.ActiveScene);
            Assert.False(IsLoaded(BMScenesList.Loading));
            Assert.Equal(1f, goal.anim.speed);
            Assert.True(goal.anim.GetCurrentAnimatorStateInfo(0).IsName("In"));
            Assert.True(BMGameplayManager.pause);

            // Only CloseEvent lifts the pause, unloads the goal and re-enables the HUD.
            Send(goal, "CloseEvent");
            Frames(1);
            Assert.False(BMGameplayManager.pause);
            Assert.False(IsLoaded(BMScenesList.Goal));
            Assert.True(hud.IsEnable());
            NoErrors();
        }

        // Job 24
        [Fact]
        public void SettingsTogglesMusicAndSoundChangesLanguageAndShowsCredits()
        {
            LoadScene(BMScenesList.Settings, MenuScenes.BuildSettings);
            BMSettingsScreen settings = MenuScenes.Settings;
            Assert.True(settings.musicOn.activeSelf && settings.soundsOn.activeSelf);

            // Each toggle flips between 0 and -80 and swaps the on and off objects; a second Music
            // call brings 0 back and restarts the menu music.
            settings.Music();
            settings.Sound();
            Assert.Equal(-80f, SoundsManager.MusicVolume);
            Assert.Equal(-80f, SoundsManager.SoundVolume);
            Assert.True(settings.musicOff.activeSelf && !settings.musicOn.activeSelf);
            Assert.True(settings.soundsOff.activeSelf && !settings.soundsOn.activeSelf);
            settings.Music();
            Assert.Equal(0f, SoundsManager.MusicVolume);
            Assert.NotNull(Playing(SoundsName.music_menu));

            // The language screen replaces settings; choosing a language switches translations,
            // with "Ja" for TID_YES in German, closes itself and shows settings with that
            // language's sprite.
            settings.LanguageAction();
            Frames(1);
            Assert.False(settings.gameObject.activeSelf);
            MenuScenes.Language.SelectLanguage(BMUserCareer.BMLanguageType.German);
            Assert.Equal("Ja", BMLanguagePack.GetTranslatedString("TID_YES"));
            Assert.False(MenuScenes.Language.gameObject.activeSelf);
            Assert.True(settings.gameObject.activeSelf);
            Assert.Same(settings.languageSprites[BMUserCareer.BMLanguageType.German], settings.languageImage.sprite);

            // Credits also replaces settings; its text starts with the title and a blank line,
            // then holds the translated credits, and its back action brings settings back.
            settings.CreditsAction();
            Frames(1);
            Assert.False(settings.gameObject.activeSelf);
            Assert.StartsWith("Food Truck\n\n", MenuScenes.Credits.text.text);
            Assert.Contains(BMLanguagePack.GetTranslatedString("TID_CREDITS_TEXT"), MenuScenes.Credits.text.text);
            MenuScenes.Credits.BackAction();
            Assert.True(settings.gameObject.activeSelf && !MenuScenes.Credits.gameObject.activeSelf);

            settings.BackAction();
            Frames(1);
            Assert.Equal(BMScenesList.MainMenu, EngineHost.ActiveScene);
            NoErrors();
        }

        [Fact]
        public void SettingsResetRunsOnlyAfterYes()
        {
            // Saved before the dialog, so both the in-memory career and PlayerPrefs have something
            // for a reset to clear.
            Open(4, 3);
            UserCareer.Instance.AddMoney(500);
            StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).SetValue(5);
            BMUserCareer.Save();
            EngineHost.RegisterScene(BMScenesList.YesNo, MenuScenes.BuildYesNo);
            LoadScene(BMScenesList.Settings, MenuScenes.BuildSettings);
            BMSettingsScreen settings = MenuScenes.Settings;

            settings.ResetAction();
            Frames(1);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_SURE_RESETGAME"), MenuScenes.YesNo.windowText.text);
            Assert.False(settings.IsEnable());
            // No closes the dialog and re-enables settings with stars and the saved Money key left
            // as they were.
            MenuScenes.YesNo.NoButton();
            Frames(1);
            Assert.False(IsLoaded(BMScenesList.YesNo));
            Assert.True(settings.IsEnable());
            Assert.Equal(3, Level(4).userStars);
            Assert.Equal(500, PlayerPrefs.GetInt("Money"));

            settings.ResetAction();
            Frames(1);
            // Yes wipes levels back to only level 0 open, zeroes money and statistics, and deletes
            // the Money key instead of writing 0.
            MenuScenes.YesNo.YesButton();
            Frames(1);
            Assert.True(settings.IsEnable());
            Assert.False(Level(4).available);
            Assert.Equal(0, Level(4).userStars);
            Assert.True(Level(0).available);
            Assert.Equal(0f, UserCareer.Instance.Money);
            Assert.Equal(0f, StatisticsManager.GetStatistics(StatisticsType.ServedCustomers).GetValue());
            Assert.False(PlayerPrefs.HasKey("Money"));
            NoErrors();
        }

        /// <summary>
        /// Feeds digits one at a time, as presses would; the console acts once a three-digit code
        /// is complete.
        /// </summary>
        static void Enter(BMConsoleScreen console, params int[] digits)
        {
            foreach (int digit in digits)
                console.AddValue(digit);
        }

        /// <summary>
        /// Looks the dish up on the menu card and reads its container's unlock flag.
        /// </summary>
        static bool DishUnlocked(int id)
        {
            return BMMenuCard.GetInstance().GetDish(id).GetComponent<BMFoodContainer>().isUnlocked;
        }

        // Job 25, issue 7 item 2
        [Fact]
        public void ConsoleCode101OpensTheNextLevelAsCurrentAnd200AddsMoney()
        {
            LoadScene(BMScenesList.Console, MenuScenes.BuildConsole);
            BMConsoleScreen console = MenuScenes.Console;
            // Two digits stay shown as "10"; the third completes code 101, which clears the text.
            Enter(console, 1, 0);
            Assert.Equal("10", console.codeText.text);
            console.AddValue(1);
            Assert.Equal("", console.codeText.text);
            // The first 101 opens Level(1) with 1 star and makes currentLevel 2, while Level(2)
            // stays closed.
            Assert.True(Level(1).available);
            Assert.Equal(1, Level(1).userStars);
            Assert.False(Level(2).available);
            Assert.Equal(2, BMUserCareer.currentLevel);
            Assert.False(DishUnlocked(Level(2).unlockDish));

            // Two more 101 codes open Level(2) and Level(3), with currentLevel ending at 4.
            Enter(console, 1, 0, 1, 1, 0, 1);
            Assert.Equal(4, BMUserCareer.currentLevel);
            Assert.True(Level(3).available);
            // Dishes and equipment of the opened levels come with them.
            Assert.True(DishUnlocked(Level(2).unlockDish));
            Assert.True(DishUnlocked(Level(3).unlockDish));
            // Ketchup stays at level 0 after these codes.
            Assert.Equal(0, BMUserCareer.equipment[BMEquipmentParam.Ketchup].GetCurrentLevel());

            // After code 200, Money reads 1000; the bar then needs about 2.5 s to count its text
            // up to it.
            Enter(console, 2, 0, 0);
            Assert.Equal(1000f, UserCareer.Instance.Money);
            Run(2.5f);
            Assert.Equal("1000", Scenes.MenuBar.moneyText.text);
            Scenes.MenuBar.BackButton();
            Frames(1);
            Assert.Equal(BMScenesList.MainMenu, EngineHost.ActiveScene);
            NoErrors();
        }

        [Fact]
        public void ConsoleCodesOpenLevelsInBulkAndOpenTheirScreens()
        {
            LoadScene(BMScenesList.Console, MenuScenes.BuildConsole);
            BMConsoleScreen console = MenuScenes.Console;
            // Code 105 opens up to Level(5), leaving Level(6) closed, with currentLevel 6; code
            // 100 then opens every level with currentLevel 60.
            Enter(console, 1, 0, 5);
            Assert.True(Level(5).available);
            Assert.False(Level(6).available);
            Assert.Equal(6, BMUserCareer.currentLevel);
            Enter(console, 1, 0, 0);
            Assert.All(BMUserCareer.levelInfo, level => Assert.True(level.available));
            Assert.Equal(60, BMUserCareer.currentLevel);
            // Code 999 only clears the entry; nothing else is checked for it.
            Enter(console, 9, 9, 9);
            Assert.Equal("", console.codeText.text);
            // 301 shows the diakrytic screen; 401 opens FoodUpgrade with CorndogCake as the
            // equipment to show.
            Enter(console, 3, 0, 1);
            Assert.True(console.diakryticScreen.activeSelf);
            Enter(console, 4, 0, 1);
            Frames(1);
            Assert.Equal(BMScenesList.FoodUpgrade, EngineHost.ActiveScene);
            Assert.Equal(BMEquipmentParam.CorndogCake, BMEquipmentScreen.showEquipmentItem);

            // 401 left the console, so it is reloaded before code 205, which opens
            // Congratulations.
            LoadScene(BMScenesList.Console, MenuScenes.BuildConsole);
            Enter(MenuScenes.Console, 2, 0, 5);
            Frames(1);
            Assert.Equal(BMScenesList.Congratulations, EngineHost.ActiveScene);
            NoErrors();
        }

        // Job 27
        [Fact]
        public void SoundsPlayByNameAndMusicFadesIn()
        {
            Frames(1);
            // The returned source carries the clip name and plays through the sound mixer group;
            // menu1 has ended within 1.1 s.
            AudioSource sound = SoundsManager.PlaySound(SoundsName.menu1);
            Assert.Equal(SoundsName.menu1, sound.clip.name);
            Assert.Same(SoundsManager.GetSoundGroup(), sound.outputAudioMixerGroup);
            Assert.True(SoundsManager.IsPlayingSound(SoundsName.menu1));
            Run(1.1f);
            Assert.False(SoundsManager.IsPlayingSound(SoundsName.menu1));
            SoundsManager.PlaySound(SoundsName.coins);
            SoundsManager.StopSound(SoundsName.coins);
            Assert.False(SoundsManager.IsPlayingSound(SoundsName.coins));
            // An unknown name yields null, not an error.
            Assert.Null(SoundsManager.PlaySound("no_such_sound"));

            // The third argument acts as a rate per second: from 0 at rate 0.5, volume is 0.5
            // after 1 s and reaches the target 1 by 2.2 s.
            SoundsManager.PlayMusicFade(SoundsName.music_menu, 1, 0.5f);
            AudioSource music = Playing(SoundsName.music_menu);
            Assert.Same(SoundsManager.GetMusicGroup(), music.outputAudioMixerGroup);
            Assert.Equal(0f, music.volume);
            Run(1);
            Assert.Equal(0.5f, music.volume, 2);
            Run(1.2f);
            Assert.Equal(1f, music.volume, 4);
            Assert.True(music.isPlaying);
            NoErrors();
        }

        [Fact]
        public void MusicFadedToZeroStopsAndPlayMusicSwitchesTracks()
        {
            SoundsManager.PlayMusic(SoundsName.music_menu);
            AudioSource menu = Playing(SoundsName.music_menu);
            // Fading from 1 to 0 at rate 2: about 0.4 at 0.3 s, still playing; it reaches 0 by 0.6
            // s, and the source stops.
            SoundsManager.PlayMusicFade(SoundsName.music_menu, 0, 2);
            Run(0.3f);
            Assert.True(menu.isPlaying);
            Assert.True(menu.volume < 0.5f);
            Run(0.3f);
            Assert.False(menu.isPlaying);

            // A stopped track restarts at its pack volume.
            SoundsManager.PlayMusic(SoundsName.music_menu);
            Assert.True(menu.isPlaying);
            Assert.Equal(1f, menu.volume);
            // Playing another track stops the current one instead of mixing them.
            SoundsManager.PlayMusic(SoundsName.music_city);
            Assert.Null(Playing(SoundsName.music_menu));
            Assert.NotNull(Playing(SoundsName.music_city));
            SoundsManager.StopMusic();
            Assert.Null(Playing(SoundsName.music_city));

            // A switch in mid-fade leaves no fade on the source that the next track reuses.
            SoundsManager.PlayMusicFade(SoundsName.music_menu, 0.5f, 1);
            Run(0.2f);
            SoundsManager.PlayMusic(SoundsName.music_city);
            Run(0.3f);
            Assert.Equal(1f, Playing(SoundsName.music_city).volume);
            NoErrors();
        }

        // Job 28
        [Fact]
        public void LevelInfoShowsTimeGoalAndStarsAndItsButtonsOpenTheirScenes()
        {
            // Level(2) with one star and currentLevel 3 is the state the level-info screen reads.
            Open(2, 1);
            BMUserCareer.currentLevel = 3;
            LoadScene("LevelInfo", MenuScenes.BuildLevelInfo);
            BMLevelInfoScreen info = MenuScenes.LevelInfo;
            Assert.True(IsLoaded(BMScenesList.MenuBar));
            Assert.Equal("Level 3", info.titleText.text);
            Assert.Equal("Time", info.timeText.text);
            Assert.Equal("2:20", info.timeValueText.text);
            // The next star to earn is the second: its score is the goal.
            Assert.Equal("" + Level(2).starsScore[1], info.goalMoneyText.text);
            // With one star earned, the first star shows, the other two show empty, and the
            // pointer marks the second.
            Assert.Equal(new[] { true, false, false }, System.Array.ConvertAll(info.stars, s => s.activeSelf));
            Assert.Equal(new[] { false, true, true }, System.Array.ConvertAll(info.starsEmpty, s => s.activeSelf));
            Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(info.goalPointer, s => s.activeSelf));
            Assert.False(info.newIngredient.activeSelf);

            // With all three stars, the goal shows the third score and no pointer is shown.
            Level(2).userStars = 3;
            LoadScene("LevelInfo", MenuScenes.BuildLevelInfo);
            Assert.Equal("" + Level(2).starsScore[2], MenuScenes.LevelInfo.goalMoneyText.text);
            Assert.DoesNotContain(MenuScenes.LevelInfo.goalPointer, p => p.activeSelf);

            var buttons = new (string scene, System.Action<BMLevelInfoScreen> press)[]
            {
                (BMScenesList.Loading, s => s.Play()),
                (BMScenesList.MainMenu, s => s.Home()),
                (BMScenesList.FoodUpgrade, s => s.KitchenUpgrades()),
            };
            foreach (var button in buttons)
            {
                // Each button leaves the screen, so it is rebuilt on every pass.
                LoadScene("LevelInfo", MenuScenes.BuildLevelInfo);
                button.press(MenuScenes.LevelInfo);
                Frames(1);
                Assert.Equal(button.scene, EngineHost.ActiveScene);
            }
            NoErrors();
        }

        // Job 28, issue 7 item 1
        [Fact]
        public void ShopPopupForDecorationOpensTheShopOnTheDecorationTabOnce()
        {
            // Opens Level(3), the level after currentLevel 3, so that the shop trip can advance to
            // it.
            Open(3, 0);
            BMUserCareer.currentLevel = 3;
            EngineHost.RegisterScene(BMScenesList.FoodUpgrade, MenuScenes.BuildFoodUpgrade);
            // Sets the popup to its decoration content before the popup scene is built.
            BMInfoScreen.InitDecoration();
            LoadScene(BMScenesList.Score, MenuScenes.BuildInfoPopup);
            BMInfoScreen info = MenuScenes.Info;
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_NAME_4"), info.name.text);
            Assert.Equal(BMLanguagePack.GetTranslatedString("TID_INFO_POPUP_4"), info.description.text);
            Assert.Equal("Shop", info.buttonText.text);
            // The decoration popup uses icon 5 together with text set 4.
            Assert.Same(info.spriteIcons[5], info.icon.sprite);

            // Going to the shop selects the decoration tab, starts the chair tutorial and marks
            // the scroll's first item as active.
            info.GoToShop();
            Frames(1);
            Assert.Equal(BMScenesList.FoodUpgrade, EngineHost.ActiveScene);
            Assert.True(MenuScenes.DecorationTab.activeSelf);
            Assert.False(MenuScenes.FoodTab.activeSelf);
            Assert.True(BMTutorialDecoration.tutorialChairBuy);
            Assert.True(BMDecorationScroll.startActive);
            Assert.Equal(0, BMDecorationScroll.startActiveItem);
            // The next level is open, so it becomes the current one.
            Assert.Equal(4, BMUserCareer.currentLevel);

            // The request is used once: the shop opens on the food tab next time.
            SceneManager.LoadScene(BMScenesList.FoodUpgrade);
            Frames(1);
            Assert.True(MenuScenes.FoodTab.activeSelf);
            Assert.False(MenuScenes.DecorationTab.activeSelf);
            NoErrors();
        }

        /// <summary>Puts back the game's static requests these tests leave behind.</summary>
        public override void Dispose()
        {
            // These are requests set by the console, shop popup, goal and level-select tests; none
            // are undone by scene loads.
            BMEquipmentScreen.showEquipmentItem = -1;
            BMDecorationScroll.startActive = false;
            BMTutorialDecoration.tutorialChairBuy = false;
            BMGameplayManager.pause = false;
            MenuScenes.SetStatic(typeof(BMSelectLevelScreen), "lastSelectedLevel", -1);
            base.Dispose();
        }
    }
}
