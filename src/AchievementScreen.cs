/*
 * Lists every achievement. Awake loads the MenuBar scene additively if it is not already loaded.
 * Start builds one AchievementDetailScreen row per achievement under the panel, refreshes the
 * vertical layout, and wires the menu bar's back button to the main menu.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class AchievementScreen : UIScreen {

        public VerticalLayout layout;
        public GameObject panel;
        public GameObject achiDetailPrefab;    

        public void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }
        }

        public void Start()
        {
            // Rows are built once, before the screen registers itself as current.
            BuildContent();
            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();
            currentScreen = this;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        void BuildContent()
        {
            for (int i = 0; i < Achievements.GetAchievements().Count; i++)
            {
                var instance = Instantiate(achiDetailPrefab, panel.transform, false).GetComponent<AchievementDetailScreen>();
                instance.SetData(Achievements.GetAchievements()[i]);
            }

            // Runs once after all rows are instantiated, so the layout sees every child.
            layout.UpdateLayout();
        }
        
        public void onBack()
        {
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
