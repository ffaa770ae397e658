/*
 * Runs the main menu. On start it refreshes upgrade state, fills a progress bar with the average
 * of the equipment and interior progress, and calls onEnable. A coroutine waits until the main
 * menu scene is loaded and the init scene is gone, then starts the menu music and ambient sound.
 * The buttons switch to other scenes. onEnable registers the menu bar's button to open Settings,
 * because the menu bar ignores Escape in settings mode. Escape is instead handled here: it opens a
 * yes/no confirmation for quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
    public class BMMainMenuScreen : UIScreen
    {
        /// <summary>
        /// This field is static, so the time of the last horn survives reloads of the menu scene.
        /// The horn plays again only after 30 seconds of real time have passed.
        /// </summary>
        private static float lastHornSound = 0;

        public UIScreen onBackScreen;
        public Image interiorUpgradeProgress;
        public Image kitchenUpgradeProgress;
        public GameObject newIngredient;
        public Animator blindAnimator;
        public Animator carLightsAnimator;

        /// <summary>
        /// Blocks repeated taps on the play button during the 1.5 second delay, so only one
        /// transition starts. onEnable resets it.
        /// </summary>
        private bool playAction = false;

        public void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }
        }

        public void Start()
        {
            BMUserCareer.UpdateInteriorUpgrade();
            BMUserCareer.UpdateEquipmentUpgrade();

            // The two progress values are averaged; for example, 0.4 and 0.8 fill 0.6 of the bar.
            kitchenUpgradeProgress.fillAmount = (BMUserCareer.GetEquipmentProgress() + BMUserCareer.GetInteriorProgress()) / 2.0f;
            if (BMUserCareer.newUnlockList.Count <= 0)
            {
                newIngredient.SetActive(false);
            }
            onEnable();
            StartCoroutine(OnLoad());
        }

        private IEnumerator OnLoad()
        {
            // One wait object is created once and reused for every 0.05 second poll.
            WaitForSeconds w = new WaitForSeconds(0.05f);
            // Keeps polling while the main menu scene is not yet loaded or the init scene is still
            // loaded. Sounds start only after both conditions clear.
            while (!IsLoaded(BMScenesList.MainMenu) || IsLoaded(BMScenesList.Init))
            {
                yield return w;
            }
            SoundsManager.PlayMusicFade(SoundsName.music_menu, 1.0f, 0.6f);
            SoundsManager.PlaySound(SoundsName.background_menu);
            // Zero means no horn has played this session. Time.realtimeSinceStartup keeps counting
            // even when the time scale is changed.
            if (lastHornSound == 0 || lastHornSound + 30f < Time.realtimeSinceStartup)
            {
                SoundsManager.PlaySound(SoundsName.menu_intro_horn);
                lastHornSound = Time.realtimeSinceStartup;
            }

            if (carLightsAnimator != null)
            {
                carLightsAnimator.Play("lights", 0, 0);
            }
        }

        public override void onEnable()
        {
            base.onEnable();

            currentScreen = this;
            parentScreen = null;
            playAction = false;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Settings);
            BMMenuBar.SetDelegateFunction(new BMMenuBar.Function(Settings));
        }

        public override void onDisable()
        {
            base.onDisable();
            SoundsManager.StopSound(SoundsName.background_menu);
        }

        public void OnDestroy()
        {
            // Application.isPlaying is false when the object is destroyed in edit mode, so the
            // sound is stopped only during play.
            if (Application.isPlaying)
            {
                SoundsManager.StopSound(SoundsName.background_menu);
            }
        }

        private void Update()
        {
            // Recomputed every frame so the bar follows changes to upgrade progress.
            kitchenUpgradeProgress.fillAmount = (BMUserCareer.GetEquipmentProgress() + BMUserCareer.GetInteriorProgress()) / 2.0f;
            if (BMUserCareer.newUnlockList.Count <= 0)
            {
                newIngredient.SetActive(false);
            }

            // Escape acts only while IsEnable returns true. onBack calls DisableScreen after
            // opening the dialog.
            if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
            {
                onBack();
            }
        }

        private void QuitGame()
        {
            BMApplicationData.Quit();
        }

        public void PlayButton()
        {
            if (playAction)
            {
                return;
            }
            playAction = true;
            if (blindAnimator != null)
            {
                blindAnimator.Play("start", 0, 0);
            }
            SoundsManager.PlaySound(SoundsName.menu1);
            SoundsManager.PlaySound(SoundsName.menu_van_rollup);
            // Invoke finds PlayAction by its name as a string after 1.5 seconds, which gives the
            // blind animation and van sound time to play. Renaming PlayAction would break this
            // call without a compile error.
            Invoke("PlayAction", 1.5f);
        }

        private void PlayAction()
        {
            SceneManager.LoadScene(BMScenesList.LevelSelect, LoadSceneMode.Single);
        }

        public void DecorationButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.Decoration, LoadSceneMode.Single);
        }

        public void AchievementsButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.Achievements, LoadSceneMode.Single);
        }

        public void StatisticsButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.Statistics, LoadSceneMode.Single);
        }

        public void KitchenButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
        }

        public void Console()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.Console, LoadSceneMode.Single);
        }

        public void Settings()
        {
            SoundsManager.PlaySound(SoundsName.screen_open);
            LoadScene(BMScenesList.Settings);
        }

        public void onBack()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            // The dialog's text and Yes callback are set before its scene loads additively; null
            // is passed as the second delegate.
            BMYesNoScreen.SetText(BMLanguagePack.GetTranslatedString("TID_SURE_EXIT"));
            BMYesNoScreen.SetDelegateFunction(new BMYesNoScreen.Function(QuitGame), null);
            SceneManager.LoadScene(BMScenesList.YesNo, LoadSceneMode.Additive);
            DisableScreen();
        }
    }
}
