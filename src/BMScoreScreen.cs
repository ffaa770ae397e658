/*
 * Shows the result of a finished level and updates the career with it. Start compares the money
 * earned with the level's three star thresholds. It updates the level record with best money, most
 * stars and fewest lost customers. On a pass it unlocks the next level, collects new unlocks and
 * updates achievement counters; then it saves the career. Update runs a timed sequence: it reveals
 * stars one per second, credits the money, shows the new-ingredient popup, brings back the level
 * music and finally shows the buttons. AddMoney is guarded by a flag, so the money is credited
 * once no matter how many paths call it.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMScoreScreen : UIScreen
    {
        /// <summary>
        /// Indexed by equipment ID, which is the value stored in newUnlockList.
        /// </summary>
        public Sprite[] ingredientsSprites = new Sprite[BMEquipmentParam.eMax];
        public GameObject[] stars;
        public GameObject[] starsEmpty;
        public Text titleText;
        public Text moneyText;
        public Text tipText;
        public Text timeBonusTxt;
        public GameObject newDish;
        public Image newDishImage;
        public GameObject newIngredient;
        public RectTransform ingredientPanel;
        public Image ingredientIcon;
        public Text ingredientName;
        public Text ingredientInfoText;
        public Text newIngredientText;
        public GameObject playButton;
        public GameObject homeButton;
        public GameObject restartButton;
        public AudioSource applause;
        public AudioSource loseAudio;

        /// <summary>
        /// Seconds between the reveals of successive stars.
        /// </summary>
        private const float starShowDelay = 1.0f;

        private int currentLevel = 0;
        private float gameplayMoney = 0;
        private float gameplayTip = 0;
        private float gameplayTimeBonusMoney = 0;
        bool newIngredientAvailable = false;
        float ingredientTime = 0;
        int ingredientID = 0;
        /// <summary>
        /// Filled only when new unlocks exist; UpdateIngredients reads it only while
        /// newIngredientAvailable is true.
        /// </summary>
        Sprite[] newUnlockSprites;

        private float starsDelay = 0;
        private float addMoneyDelay = 0;
        private bool isMoneyAdd = false;

        /// <summary>
        /// Seconds after the stars finish before the new-ingredient popup appears.
        /// </summary>
        private float newIngredientDelay = 2.0f;
        private float playMusicDelay = 0;
        private bool popupVisible = false;

        /// <summary>
        /// Flags for stars still waiting to be revealed. Update clears them one at a time, from the
        /// lowest index up.
        /// </summary>
        private bool[] showStar = new bool[3];
        private int starCounter = 0;

        private string musicId;
        private bool activeMusic = false;

        private void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }

            // Every star starts hidden; Start sets the flags for the stars Update should reveal.
            for (int i = 0; i < 3; i++)
            {
                showStar[i] = false;
                stars[i].SetActive(false);
            }
            newIngredient.SetActive(false);
            playButton.SetActive(false);
            homeButton.SetActive(false);
            restartButton.SetActive(false);
        }

        public void Start()
        {
            addMoneyDelay = 2.0f;

            // Each band of 15 level IDs has its own music, and the band index is capped at 3. For
            // example, ID 20 gives 1 (amusement park) and ID 50 gives 3 (park).
            int levelType = Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3);
            if (levelType == 0)
            {
                musicId = SoundsName.music_city;
            }
            else if (levelType == 1)
            {
                musicId = SoundsName.music_amusementpark;
            }
            else if (levelType == 2)
            {
                musicId = SoundsName.music_beach;
            }
            else
            {
                musicId = SoundsName.music_park;
            }

            SoundsManager.PlayMusicFade(musicId, 0.3f, 0.5f);
            BMGameplayManager.pause = true;
            currentLevel = BMUserCareer.GetCurrentLevelID();
            // Both values are truncated to whole numbers. The money total includes the tip, which
            // is subtracted below for display.
            gameplayMoney = (int)BMGameplayManager.GetMoney();
            gameplayTip = (int)BMGameplayManager.GetTip();
            gameplayTimeBonusMoney = BMGameplayManager.timeBonus;

            timeBonusTxt.text = "" + gameplayTimeBonusMoney.ToString("F0");


            newIngredientText.text = BMLanguagePack.GetTranslatedString("TID_NEW");
            ingredientInfoText.text = BMLanguagePack.GetTranslatedString("TID_NEW_UNLOCK");

            int tip = (int)gameplayTip;
            // With money 250 and tip 40, the screen shows 210 and 40. If the tip equals or exceeds
            // the total, both show 0.
            int money = (int)gameplayMoney - tip;

            if (money <= 0)
            {
                money = 0;
                tip = 0;
            }

            moneyText.text = "" + money;
            tipText.text = "" + tip;

            BMLevelInfo info = BMUserCareer.levelInfo[currentLevel];
            starCounter = 0;
            // Stars are judged on the full total, tip included. With thresholds of 100, 200 and
            // 300, a total of 250 earns two stars.
            for (int i = 0; i < 3; i++)
            {
                if (gameplayMoney >= info.starsScore[i])
                {
                    showStar[i] = true;
                    starCounter++;
                }
            }

            if (starCounter > 0)
            {
                applause.Play();

                // userStars still holds the earlier best here. A first success records lost
                // customers directly, and later successes keep the lower count.
                if (info.userStars == 0)
                {
                    info.lostCustomers = BMGameplayManager.lostCustomers;
                }
                else
                {
                    info.lostCustomers = Mathf.Min(info.lostCustomers, BMGameplayManager.lostCustomers);
                }

            }
            else
            {
                loseAudio.Play();
            }

            // The record is replaced only when the base money, tip excluded, beats the stored
            // best; the star count keeps the most stars earned.
            if (gameplayMoney - gameplayTip > info.userMoney)
            {
                info.userMoney = (int)(gameplayMoney - gameplayTip);
                info.userTip = (int)gameplayTip;
            }
            info.userStars = Mathf.Max(info.userStars, starCounter);

            // Reaching the first threshold is the pass condition, which is the same case as
            // starCounter > 0.
            if (gameplayMoney >= info.starsScore[0])
            {
                titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVEL_COMPLETED").Replace("%d", "" + (currentLevel + 1));

                // Level IDs run from 0 to 59, so the last level has no successor. The available
                // check means the unlock work runs only the first time the next level opens.
                if (currentLevel < 59 && !BMUserCareer.levelInfo[currentLevel + 1].available)
                {
                    BMUserCareer.levelInfo[currentLevel + 1].available = true;
                    BMUserCareer.CheckUnlockEquipment();
                    BMUserCareer.FindNewUnlockForLevel(currentLevel + 1);

                    if (BMUserCareer.newUnlockList.Count > 0)
                    {
                        int size = BMUserCareer.newUnlockList.Count;
                        // The sprites are copied by equipment ID so the popup can cycle through
                        // them without looking each one up again.
                        newUnlockSprites = new Sprite[BMUserCareer.newUnlockList.Count];
                        for (int i = 0; i < size; i++)
                        {
                            int index = BMUserCareer.newUnlockList[i];
                            newUnlockSprites[i] = ingredientsSprites[index];
                        }
                        newIngredientAvailable = true;
                    }
                }

                if (currentLevel == 0)
                {
                    Achievements.GetAchievement(AchievementType.Achi_1).AddValue(1);
                }

                int completedLevels = BMUserCareer.GetCompletedLevels();
                Achievements.GetAchievement(AchievementType.Achi_2_1).SetValue(completedLevels);
                Achievements.GetAchievement(AchievementType.Achi_2_2).SetValue(completedLevels);
                Achievements.GetAchievement(AchievementType.Achi_2_3).SetValue(completedLevels);
                Achievements.GetAchievement(AchievementType.Achi_3).SetValue(completedLevels);

                // These counts cover every level and already include this level's updated record.
                int threeStarLevels = 0;
                int levels0LostCustomers = 0;

                for (int i = 0; i < BMUserCareer.levelInfo.Length; i++)
                {
                    BMLevelInfo level = BMUserCareer.levelInfo[i];
                    if (level.userStars >= 3)
                    {
                        threeStarLevels++;
                    }
                    if (level.userStars > 0 && level.lostCustomers == 0)
                    {
                        levels0LostCustomers++;
                    }
                }

                Achievements.GetAchievement(AchievementType.Achi_10).SetValue(threeStarLevels);
                Achievements.GetAchievement(AchievementType.Achi_17_1).SetValue(levels0LostCustomers);

                if (!BMGameplayManager.isAngry)
                {
                    Achievements.GetAchievement(AchievementType.Achi_13).SetValue(1);
                }

                // The Achi_16 counters reset to 0 on any pass and go up by one on each failure, so
                // they count failures since the last pass.
                Achievements.GetAchievement(AchievementType.Achi_16_1).SetValue(0);
                Achievements.GetAchievement(AchievementType.Achi_16_2).SetValue(0);
                Achievements.GetAchievement(AchievementType.Achi_16_3).SetValue(0);
            }
            else
            {
                titleText.text = BMLanguagePack.GetTranslatedString("TID_LEVELFAIL");
                Achievements.GetAchievement(AchievementType.Achi_9).AddValue(1);
                Achievements.GetAchievement(AchievementType.Achi_16_1).AddValue(1);
                Achievements.GetAchievement(AchievementType.Achi_16_2).AddValue(1);
                Achievements.GetAchievement(AchievementType.Achi_16_3).AddValue(1);
            }
            onEnable();

            // The save runs after every record change. The money itself is credited later through
            // AddMoney.
            BMUserCareer.Save();
        }

        public override void onEnable()
        {
            base.onEnable();

            parentScreen = null;
            currentScreen = this;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            // The menu bar's back button runs onBack, which credits the money and returns to level
            // select.
            BMMenuBar.SetDelegateFunction(new BMMenuBar.Function(onBack));
        }

        void Update()
        {
            // In the first phase, every starShowDelay seconds the lowest pending star is shown,
            // and nothing else advances. With two stars, they appear at 1 s and 2 s.
            if (showStar[0] || showStar[1] || showStar[2])
            {
                starsDelay += Time.deltaTime;
                if (starsDelay >= starShowDelay)
                {
                    starsDelay = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        if (showStar[i])
                        {
                            stars[i].SetActive(true);
                            showStar[i] = false;
                            break;
                        }
                    }
                }
            }
            else
            {
                // Once all stars are shown, money is credited 2 seconds later, unless a button has
                // already credited it.
                if (addMoneyDelay > 0)
                {
                    addMoneyDelay -= Time.deltaTime;
                    if (addMoneyDelay <= 0)
                    {
                        AddMoney();
                    }
                }

                // When there are new unlocks, the popup appears 2 seconds after the stars. The
                // music and buttons branch starts only after that countdown ends, or at once when
                // there is nothing new.
                if (newIngredientAvailable && newIngredientDelay > 0)
                {
                    newIngredientDelay -= Time.deltaTime;
                    if (newIngredientDelay <= 0)
                    {
                        newIngredient.SetActive(true);
                    }
                }
                else
                {
                    playMusicDelay += Time.deltaTime;

                    // Level music fades back in after 1 second of this phase, and the buttons
                    // appear after 1.5 seconds.
                    if (!activeMusic && playMusicDelay > 1.0f)
                    {
                        activeMusic = true;
                        SoundsManager.PlayMusicFade(musicId, 1.0f, 1.0f);
                    }

                    if (playMusicDelay > 1.5f)
                    {
                        // Play appears only when a next level exists and is unlocked.
                        if (playButton != null && playButton.activeSelf == false &&
                            currentLevel < 59 && BMUserCareer.levelInfo[currentLevel + 1].available)
                        {
                            playButton.SetActive(true);
                        }
                        if (homeButton != null && homeButton.activeSelf == false)
                        {
                            homeButton.SetActive(true);
                        }
                        if (restartButton != null && restartButton.activeSelf == false)
                        {
                            restartButton.SetActive(true);
                        }

                        // For a level below 59, a successful run calls the guarded AddMoney here.
                        // For level 59, the congratulations scene loads once, because the flag is
                        // cleared before the load.
                        if (currentLevel < 59)
                        {
                            if (starCounter > 0 && !popupVisible)
                            {
                                AddMoney();
                                popupVisible = true;
                            }
                        }
                        else
                        {
                            if (BMUserCareer.congratulationScreen)
                            {
                                BMUserCareer.congratulationScreen = false;
                                AddMoney();
                                SoundsManager.PlaySound(SoundsName.menu1);
                                SceneManager.LoadScene(BMScenesList.Congratulations, LoadSceneMode.Single);
                            }
                        }
                    }
                }
            }

            UpdateIngredients();
        }

        void UpdateIngredients()
        {
            if (newIngredientAvailable && newIngredientDelay <= 0)
            {
                // An ingredientTime of 0 starts a cycle: the panel collapses and the index
                // advances, wrapping at the end of the list. Because ingredientID starts at 0 and
                // is incremented first, two unlocks show index 1 first, while a single unlock
                // wraps straight to 0.
                if (ingredientTime == 0)
                {
                    ingredientPanel.localScale = Vector3.zero;
                    ingredientID++;
                    if (ingredientID >= BMUserCareer.newUnlockList.Count)
                    {
                        ingredientID = 0;
                    }

                    ingredientIcon.sprite = newUnlockSprites[ingredientID];
                    ingredientName.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[BMUserCareer.newUnlockList[ingredientID]]);
                }

                ingredientTime += Time.deltaTime;
                // The panel grows toward full size for 3 seconds. With a single unlock it stays
                // there; with more, it shrinks until its y scale is about zero, which resets the
                // timer to show the next unlock.
                if (ingredientTime < 3)
                {
                    Vector3 scale = ingredientPanel.localScale;
                    scale.x = BMApplicationData.Lerp(scale.x, 1, Time.deltaTime * 2);
                    scale.y = BMApplicationData.Lerp(scale.y, 1, Time.deltaTime * 2);

                    ingredientPanel.localScale = scale;
                }
                else if (BMUserCareer.newUnlockList.Count > 1)
                {
                    Vector3 scale = ingredientPanel.localScale;
                    scale.x = BMApplicationData.Lerp(scale.x, 0, Time.deltaTime * 2);
                    scale.y = BMApplicationData.Lerp(scale.y, 0, Time.deltaTime * 2);

                    ingredientPanel.localScale = scale;

                    if (Mathf.Approximately(scale.y, 0))
                    {
                        ingredientTime = 0;
                    }
                }

            }
        }

        /// <summary>
        /// Credits the full gameplay money, tip included, and saves UserCareer. The flag prevents
        /// crediting it twice.
        /// </summary>
        private void AddMoney()
        {
            if (!isMoneyAdd)
            {
                UserCareer.Instance.AddMoney(gameplayMoney);
                isMoneyAdd = true;
                UserCareer.Instance.Save();
            }
        }

        void NextLevel()
        {
            // The career's currentLevel is incremented only when all three conditions hold;
            // otherwise it is left unchanged.
            if (currentLevel + 1 < BMUserCareer.maxLevel && currentLevel + 1 == BMUserCareer.currentLevel && BMUserCareer.levelInfo[currentLevel + 1].available)
            {
                BMUserCareer.currentLevel++;
            }
        }

        public void Play()
        {
            // Every exit credits the money first, so leaving before the timed credit still pays
            // exactly once.
            AddMoney();
            SoundsManager.PlaySound(SoundsName.ui_button);
            NextLevel();
            SceneManager.LoadScene(BMScenesList.Loading, LoadSceneMode.Single);
        }

        public void Restart()
        {
            AddMoney();
            SoundsManager.PlaySound(SoundsName.ui_button);
            SceneManager.LoadScene(BMScenesList.Loading, LoadSceneMode.Single);
        }

        public void Home()
        {
            AddMoney();
            SoundsManager.StopMusic();
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.MainMenu, LoadSceneMode.Single);
        }

        public void Shop()
        {
            AddMoney();
            SoundsManager.PlaySound(SoundsName.menu1);
            SoundsManager.StopMusic();
            // Opens the upgrade screen on the unlock currently shown in the panel, which needs
            // newUnlockList to hold at least one entry.
            BMEquipmentScreen.showEquipmentItem = BMUserCareer.newUnlockList[ingredientID];
            SceneManager.LoadScene(BMScenesList.FoodUpgrade, LoadSceneMode.Single);
        }

        public void onBack()
        {
            AddMoney();
            SoundsManager.StopMusic();
            LoadScene(BMScenesList.LevelSelect);
        }
    }


}
