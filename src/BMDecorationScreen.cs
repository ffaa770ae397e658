/*
 * Decoration upgrade screen. Awake registers the static instance, loads MenuBar if it is missing
 * and hides the tutorial panel. Start shows the current interior progress, turns on the first
 * item's toggle, and shows the tutorial panel only the first time, recording that in PlayerPrefs.
 * Callers use the static UpdateProgress, which animates the bar toward recomputed progress and
 * adds to two achievements. Back returns to the main menu and PlayButton opens level select.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMDecorationScreen : UIScreen {

        public static bool activeButtonSound;

        static BMDecorationScreen instance;

        /// <summary>
        /// Does nothing until a decoration screen has run Awake. Otherwise each call starts a new
        /// fill coroutine, so rapid calls run several at once on the same field.
        /// </summary>
        public static void UpdateProgress(){
            if (instance != null)
            {
                instance.StartCoroutine(instance.FillProgress());
            }
        }

        void Awake()
        {
            instance = this;
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }


            tutorialInfo.SetActive(false);
        }

        public Image decorationUpgradeProgress;
        public DecorationItem firstItem;
        public GameObject tutorialInfo;
        float tutorialInfoTime;

        float currentDecorationUpgrade;

        public void Start() {
            BMUserCareer.UpdateInteriorUpgrade();
            currentDecorationUpgrade = BMUserCareer.GetInteriorProgress();
            decorationUpgradeProgress.fillAmount = currentDecorationUpgrade;
            activeButtonSound = false;

            if (firstItem != null)
                firstItem.GetToggle().isOn = true;

            // The key is set to 1 the first time the panel shows, so later visits skip it.
            bool showTutorialInfo = PlayerPrefs.GetInt("DecorationUpgradesTutorial", 0) == 0;
            tutorialInfo.SetActive(showTutorialInfo);
            if (showTutorialInfo) {
                PlayerPrefs.SetInt("DecorationUpgradesTutorial", 1);
                // Real time is used so the two-second guard in CloseTutorialInfo does not depend
                // on the time scale.
                tutorialInfoTime = Time.realtimeSinceStartup;
            }

            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();
            if (parentScreen == null)
            {
                parentScreen = currentScreen;
            }

            currentScreen = this;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);        
        }

        IEnumerator FillProgress() {
            BMUserCareer.UpdateInteriorUpgrade();
            float target = BMUserCareer.GetInteriorProgress();
            // Achi_8 gains a point for any nonzero progress and Achi_12 for full progress, on
            // every call that meets the condition.
            if (target != 0) {
                Achievements.GetAchievement(AchievementType.Achi_8).AddValue(1);
            }
            if (target >= 1) {
                Achievements.GetAchievement(AchievementType.Achi_12).AddValue(1);
            }

            WaitForEndOfFrame w = new WaitForEndOfFrame();
            while (true) {
                // Eases the bar toward target by a frame-scaled step; the coroutine ends on the
                // frame the value equals target.
                currentDecorationUpgrade = QuamelixUtility.Lerp(currentDecorationUpgrade, target, Time.deltaTime * 0.2f);
                decorationUpgradeProgress.fillAmount = currentDecorationUpgrade;

                if (currentDecorationUpgrade == target)
                    break;
                yield return w;
            }
        }

        public void onBack()
        {
            LoadScene(BMScenesList.MainMenu);
        }

        public void PlayButton()
        {
            LoadScene(BMScenesList.LevelSelect);
        }

        public void CloseTutorialInfo() {
            // Ignores taps for two seconds after the panel appears. If the panel never showed this
            // session, tutorialInfoTime is 0, so the guard only compares against app run time.
            if (tutorialInfoTime + 2 > Time.realtimeSinceStartup)
                return;
            tutorialInfo.SetActive(false);
        }
    }
}
