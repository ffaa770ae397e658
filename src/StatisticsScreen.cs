/*
 * Statistics screen. Awake loads MenuBar if it is missing and recounts the one-, two- and
 * three-star statistics from the level list. Awake runs ahead of Start in the loaded scene, so
 * StatisticsDetailScreen rows read the fresh counts. Start registers the screen as current, with a
 * back button to the main menu.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class StatisticsScreen : UIScreen {

        private void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }
            // Zeroed first so repeat visits don't add onto earlier counts.
            StatisticsManager.GetStatistics(StatisticsType.LevelOneStar).SetValue(0);
            StatisticsManager.GetStatistics(StatisticsType.LevelTwoStars).SetValue(0);
            StatisticsManager.GetStatistics(StatisticsType.LevelThreeStars).SetValue(0);
            foreach (var item in BMUserCareer.levelInfo)
            {
                if (item != null)
                {
                    // Each level counts in one bucket only, by its highest threshold: 3 or more
                    // stars go to three-star, 2 to two-star, 1 to one-star, and 0 goes nowhere.
                    int star = item.userStars;
                    if (star >= 3){
                        StatisticsManager.GetStatistics(StatisticsType.LevelThreeStars).AddValue(1);
                    }else
                    if (star >= 2)
                    {
                        StatisticsManager.GetStatistics(StatisticsType.LevelTwoStars).AddValue(1);
                    }else
                    if (star >= 1)
                    {
                        StatisticsManager.GetStatistics(StatisticsType.LevelOneStar).AddValue(1);
                    }
                }
            }
        }

        public void Start()
        {
            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();
            currentScreen = this;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        public void onBack()
        {
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
