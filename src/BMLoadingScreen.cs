/*
 * Pauses gameplay and queues the gameplay scene for loading. When IsLoadingCompleted reports true,
 * it makes gameplay the active scene and unloads the loading scene. The loaded flag makes this
 * handover run only once.
 */
using UnityEngine;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
    public class BMLoadingScreen : UIScreen
    {
        private bool loaded;

        public void Start()
        {
            SoundsManager.StopSound(SoundsName.coins);
            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();

            // The loading screen is a root and has no parent to return to.
            parentScreen = null;
            currentScreen = this;
            BMGameplayManager.pause = true;
            EventSystem.Init();

            AddLoadingScene(BMScenesList.Gameplay);
            StartLoadingScenes();
        }

        private void Update()
        {
            if (!loaded)
            {
                if (IsLoadingCompleted())
                {
                    loaded = true;
                    EventSystem.SetActiveAll(false);
                    SetActiveScene(BMScenesList.Gameplay);
                    UnloadSceneAsync(BMScenesList.Loading);
                }
            }
        }

    }
}
