/*
 * Shows the briefing for the current career level before play. It displays the title with a
 * 1-based level number, the time limit as minutes and seconds, earned and empty star icons, and
 * the money goal for the next star not yet earned. Its buttons switch to the loading, main menu or
 * food upgrade scene. Start reads the level's record from BMUserCareer and then calls onEnable,
 * which makes this the current screen and keeps the screen that was current before as its parent.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
    public class BMLevelInfoScreen : UIScreen
    {
        public Text titleText;
        public Text goalMoneyText;
        public Text timeText;
        public Text timeValueText;
        public Text newIngredientText;
        public GameObject newIngredient;

        public GameObject[] stars = new GameObject[3];
        public GameObject[] starsEmpty = new GameObject[3];
        public GameObject[] goalPointer = new GameObject[3];
        private int currentLevel = 0;

        private void Awake()
        {
            // The menu bar scene is loaded additively, so it stays loaded on top of this screen
            // instead of replacing it.
            SceneManager.LoadScene(BMScenesList.MenuBar, LoadSceneMode.Additive);
        }

        public void Start()
        {
            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");

            currentLevel = BMUserCareer.GetCurrentLevelID();
            BMLevelInfo info = BMUserCareer.levelInfo[currentLevel];

            titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL") + " " + (currentLevel + 1);
            timeText.text = BMLanguagePack.GetTranslatedString("TID_TIME");
            // The third star's score is only a default here. The loop below overwrites it with the
            // score of the first star not yet earned, so this value stays only when all three
            // stars are earned.
            goalMoneyText.text = "" + info.starsScore[2];
            // The time is split into whole minutes and zero-padded seconds, so 150 shows as
            // "2:30".
            timeValueText.text = ((int)(info.time / 60)) + ":" + ((int)(info.time % 60)).ToString("00");

            for (int i = 0; i < 3; i++)
            {
                goalPointer[i].SetActive(false);
                // With userStars = 1, star 0 is full, star 1 is empty and carries the pointer and
                // its score as the goal, and star 2 is empty with no pointer.
                if (info.userStars <= i)
                {
                    stars[i].SetActive(false);
                    starsEmpty[i].SetActive(true);
                    if (info.userStars == i)
                    {
                        goalPointer[i].SetActive(true);
                        goalMoneyText.text = "" + info.starsScore[i];
                    }
                }
                else
                {
                    stars[i].SetActive(true);
                    starsEmpty[i].SetActive(false);
                }
            }

            // The "new" marker stays visible only while the career's new-unlock list holds at
            // least one entry.
            if (BMUserCareer.newUnlockList.Count <= 0)
            {
                newIngredient.SetActive(false);
            }

            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();

            // An existing parent is kept, so enabling the screen again does not overwrite it with
            // whatever screen is current at that moment.
            if (parentScreen == null)
            {
                parentScreen = currentScreen;
            }
            currentScreen = this;
        }

        private void Update()
        {
        }

        public void Play()
        {
            SoundsManager.PlaySound(SoundsName.ui_button);
            SceneManager.LoadScene(BMScenesList.Loading, LoadSceneMode.Single);
        }

        public void Home()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
        }

        public void KitchenUpgrades()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
        }

        public void InteriorUpgrades()
        {
        }
    }
}
