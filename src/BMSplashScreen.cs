/*
 * Boot screen that starts the main menu loading while the Init scene is active. It then waits
 * until at least 3 seconds have passed and loading is complete, makes the main menu the active
 * scene and unloads Init.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMSplashScreen : UIScreen
    {
        [SerializeField]
        private RectTransform bg;
        public Text txt;

        private AsyncOperation async;
        private float delayTime;

        private void Awake()
        {
            txt.text = Screen.height.ToString();
            if(Screen.height == 632)
            {
                bg.localScale = new Vector2(0.8f, 0.8f);
            }
        }

        public void Start()
        {
            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();

            BMMenuBar.SetMoney(UserCareer.Instance.Money);

            // Clearing the parent makes the splash the root of the screen chain.
            parentScreen = null;
            currentScreen = this;

            SoundsManager.Init();

            SetActiveScene(BMScenesList.Init);
            AddLoadingScene(BMScenesList.MainMenu);
            StartLoadingScenes();
        }

        private void Update()
        {
            delayTime += Time.deltaTime;

            if (delayTime >= 3 && IsLoadingCompleted())
            {
                // Resetting the timer stops the switch from firing again for another 3 seconds
                // while Init is unloading.
                delayTime = 0;
                SetActiveScene(BMScenesList.MainMenu);
                UnloadSceneAsync(BMScenesList.Init);
            }
        }
    }
}
