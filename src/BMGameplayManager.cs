/*
 * Runs one gameplay level and decides when it ends, keeping money, tips, customer counts and
 * elapsed level time in static fields that other classes read and update through static methods.
 * Awake resets that static state and registers the instance. Start loads the level's time limit
 * and starts the music, the background sound and a once-per-second coroutine. Update advances time
 * while customers remain, and once every customer is served or time runs out it schedules
 * EndAction. EndAction collects pending money and may launch fireworks, and then ScoreScreenAction
 * computes the time bonus and loads the score scene on top. Pause and an active tutorial stop time
 * counting, the end check and the per-second work.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck {
    public class BMGameplayManager: MonoBehaviour {
        private static BMGameplayManager instance;
        public static bool pause;
        public static bool endLevel;

        private static float money;
        private static float tipMoney;
        public static float timeBonus;

        private static int customers;
        private static int customersComplete;

        private static float levelTime;
        private static float maxTime;

        public static int lostCustomers;
        public static bool isAngry = false;

        public BMCustomerManager customerManager;

        public GameObject fireworks;
        private GameObject[] fireworksList;
        private float fireworksDelay;

        private BMLevelInfo levelInfo;

        private Statistics statisticsPlayTime;

        private void Awake() {
            // Static fields outlive the scene, so every load of this scene starts again from zero
            // here.
            instance = this;
            lostCustomers = 0;
            money = 0.0f;
            tipMoney = 0.0f;
            timeBonus = 0.0f;
            customers = 0;
            customersComplete = 0;
            levelTime = 0.0f;
            isAngry = false;

            if (fireworks != null) fireworks.SetActive(false);

            endLevel = false;
        }

        private void Start() {
            SoundsManager.StopMusic();
            PlayGamepalayMusic();
            PlayGameplayBackground();

            Achievements.Init();

            // The level's time limit comes from the career table entry for the current level.
            levelInfo = BMUserCareer.levelInfo[BMUserCareer.GetCurrentLevelID()];
            maxTime = levelInfo.time;

            if (fireworks != null) {
                // Each child of the fireworks object is one effect; all of them start hidden, and
                // Update turns them on one at a time.
                int size = fireworks.transform.childCount;
                fireworksList = new GameObject[size];
                for (int i = 0; i < size; ++i) {
                    fireworksList[i] = fireworks.transform.GetChild(i).gameObject;
                    fireworksList[i].SetActive(false);
                }
            }

            statisticsPlayTime = StatisticsManager.GetStatistics(StatisticsType.PlayTime);

            StartCoroutine(WaitUpdate());
        }

        public static void PlayGamepalayMusic() {
            // Levels are grouped by 15: level 20 gives 20 / 15 = 1 (amusement park), while level
            // 70 gives 4, which is capped to 3 (park).
            int id = Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3);

            if (id == 0) {
                SoundsManager.PlayMusicFade(SoundsName.music_city, 1.0F, 1.0F);
            } else if (id == 1){
                SoundsManager.PlayMusicFade(SoundsName.music_amusementpark, 1.0F, 1.0F);
            } else if (id == 2) {
                SoundsManager.PlayMusicFade(SoundsName.music_beach, 1.0F, 1.0F);
            } else {
                SoundsManager.PlayMusicFade(SoundsName.music_park, 1.0F, 1.0F);
            }
        }

        public static void PlayGameplayBackground() {
            int id = Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3);

            if (id == 0) {
                SoundsManager.PlaySound(SoundsName.background_city);
            } else if (id == 1) {
                SoundsManager.PlaySound(SoundsName.background_amusementpark);
            } else if (id == 2) {
                SoundsManager.PlaySound(SoundsName.background_beach);
            } else {
                SoundsManager.PlaySound(SoundsName.background_park);
            }
        }

        /// <summary>
        /// Stops all four backgrounds, so it works whichever one the level group started.
        /// </summary>
        public static void StopGameplayBackground() {
            SoundsManager.StopSound(SoundsName.background_city);
            SoundsManager.StopSound(SoundsName.background_amusementpark);
            SoundsManager.StopSound(SoundsName.background_beach);
            SoundsManager.StopSound(SoundsName.background_park);
        }

        private void Update() {
            // Returning here also skips the end check and the fireworks, so a paused level cannot
            // end.
            if (pause || Tutorial.IsActive()) {
                return;
            } else {
                BMUserCareer.totalGameplayTime += Time.deltaTime;
            }

            // The clock runs only while customers remain, so the time bonus reflects the moment
            // the last one was served.
            if (customersComplete < customers) {
                levelTime += Time.deltaTime;
            }

            if (!endLevel) {
                // With both counters at 0 this condition already holds, so SetCustomers must set a
                // positive count before the first unpaused frame; the endLevel flag makes sure
                // EndAction is scheduled only once.
                if (customersComplete >= customers || levelTime >= maxTime) {
                    endLevel = true;
                    Invoke("EndAction", 1.5F);
                }
            }

            if (fireworks != null && fireworks.activeSelf) {
                fireworksDelay -= Time.deltaTime;
                // Every 0.2–0.5 s the first still-hidden firework child is shown, and once all are
                // shown no more start.
                if (fireworksDelay <= 0.0) {
                    fireworksDelay = Random.Range(0.2F, 0.5F);
                    for (int i = 0; i < fireworksList.Length; ++i) {
                        if (!fireworksList[i].activeSelf) {
                            fireworksList[i].SetActive(true);
                            break;
                        }
                    }
                }
            }

            statisticsPlayTime.AddValue(Time.deltaTime);
        }

        /// <summary>
        /// Runs for the scene's lifetime; while the game is paused the per-second work is skipped,
        /// not delayed.
        /// </summary>
        private IEnumerator WaitUpdate() {
            WaitForSeconds delay = new WaitForSeconds(1.0F);

            while (true) {
                if (!pause && !Tutorial.IsActive()) {
                    BMUserCareer.AddDirt(0.003F);
                    CleaningCloth.UpdateDirt();

                    // Total gameplay seconds are converted to minutes for the three play-time
                    // achievements.
                    float time = BMUserCareer.totalGameplayTime / 60.0F;
                    Achievements.GetAchievement(AchievementType.Achi_5_1).SetValue(time);
                    Achievements.GetAchievement(AchievementType.Achi_5_2).SetValue(time);
                    Achievements.GetAchievement(AchievementType.Achi_5_3).SetValue(time);

                    // Starts the level-time tutorial when 25 s or less remain, and clears the flag
                    // so it does not fire again.
                    if(Tutorial.availableLevelTime && levelTime + 25.0F >= maxTime) {
                        Tutorial.StartTutorial(Tutorial.Type.LevelTime);
                        Tutorial.availableLevelTime = false;
                    }
                }

                yield return delay;
            }
        }

        private void FireworksAction() {
            if (fireworks != null) {
                if (!fireworks.activeSelf) {
                    SoundsManager.PlaySound(SoundsName.gameplay_fireworks);
                    fireworks.SetActive(true);
                }
            }
        }

        private void EndAction() {
            // Each non-empty money container is clicked before the money is compared with the
            // first star threshold.
            for (int i = 0; i < customerManager.moneyContainers.Length; ++i) {
                if (!customerManager.moneyContainers[i].IsEmpty()) {
                    customerManager.moneyContainers[i].OnClick();
                }
            }

            // Reaching the first star score brings fireworks after 1 s and a longer 4 s wait
            // before the score screen; otherwise the screen follows after 2 s.
            if (money >= levelInfo.starsScore[0]) {
                Invoke("FireworksAction", 1.0F);
                Invoke("ScoreScreenAction", 4.0F);
            } else {
                Invoke("ScoreScreenAction", 2.0F);
            }
        }

        private void ScoreScreenAction() {
            timeBonus = ClearSpeedMoney();
            StopGameplayBackground();
            if (UIScreen.currentScreen != null) {
                UIScreen.currentScreen.DisableScreen();
            }
            // The score scene is loaded additively, so this scene and its static totals stay in
            // place underneath it.
            SceneManager.LoadScene(BMScenesList.Score, LoadSceneMode.Additive);
        }

        private float ClearSpeedMoney() {
            // The bonus is 10% of money scaled by the time left. With 200 money and a quarter of the
            // time gone, it is 200 × 0.75 × 0.1 = 15; none once the time has run out.
            return money * (Mathf.Clamp01(1.0F - GetTimeProgress()) * 0.1F);
        }

        public static void AddMoney(float money) {
            // The total is clamped at 0: with 10 money, adding -25 leaves 0, not -15.
            BMGameplayManager.money = Mathf.Max(0.0F, (BMGameplayManager.money) + money);
        }

        public static void AddTipMoney(float tip) {
            tipMoney = Mathf.Max(0.0F, tipMoney + tip);
        }

        public static void SetCustomers(int value) {
            customersComplete = 0;
            customers = value;
        }

        public static void AddCompleteCustomer() {
            // Serving the last customer stops a countdown sound that is still playing.
            ++customersComplete;
            if (customersComplete >= customers) {
                if (SoundsManager.IsPlayingSound(SoundsName.countdown)) {
                    SoundsManager.StopSound(SoundsName.countdown);
                }
            }
        }

        public static float GetMoney() {
            return BMGameplayManager.money;
        }

        public static float GetTip() {
            return BMGameplayManager.tipMoney;
        }

        public void Reset() {
            // Reloads the gameplay scene in single mode, which runs Awake again and so resets the
            // static state.
            StopGameplayBackground();
            SceneManager.LoadScene(BMScenesList.Gameplay, LoadSceneMode.Single);
        }

        public static int GetRemainderCustomers() {
            // Never negative, even if more completions than customers were reported.
            int result = customers - customersComplete;
            if (result <= 0) return 0;
            return result;
        }


        public static int GetCustomers() {
            return customers;
        }

        public static float GetLevelTime() {
            return levelTime;
        }

        public static float GetLevelMaxTime() {
            return maxTime;
        }

        public static float GetTimeProgress() {
            // The fraction of the limit used can go past 1 once time overruns, and ClearSpeedMoney
            // clamps it.
            return levelTime / maxTime;
        }

        public static void pauseAnims(bool pause) { 
        }

        public static BMGameplayManager GetInstance() {
            return instance;
        }
    }
}
