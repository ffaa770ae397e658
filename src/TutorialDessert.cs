using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Dessert tutorial.
    /// Provide instructions for preparing and use dessert.
    /// </summary>
    public class TutorialDessert : Tutorial
    {
        public GameObject tutorialDessert;
        public Dessert[] dessert;

        public override void Start()
        {
            // Queued only when the flag is set, no tutorial is running or waiting, and the dessert
            // level is at least 0.
            base.Start();
            tutorialDessert.SetActive(false);
            if (availableDessert && !Tutorial.IsActive() && (BMUserCareer.equipment[BMEquipmentParam.Dessert].GetCurrentLevel() >= 0))
                StartCoroutine(StartTutorialCoroutine(type));
        }

        /// <summary>
        /// Starts the dessert tutorial.
        /// </summary>
        public override void OnStart()
        {
            tutorialDessert.SetActive(true);
            // Everything is deactivated and paused; only the dessert stations are switched back
            // on and unpaused.
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(true);

            foreach (Dessert d in dessert)
            {
                d.SetActive(true);
                d.SetPause(false);
                d.RemoveAllListeners();
                // Preparing a dessert at any station ends the tutorial.
                d.GetOnPrepareEvent().AddListener(PrepareDessertAction);
            }
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            tutorialDessert.SetActive(false);
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);

            foreach (Dessert d in dessert)
            {
                d.RemoveAllListeners();
            }

            // Cleared here, so the tutorial is marked done however it stops.
            availableDessert = false;
        }

        private void PrepareDessertAction()
        {
            StopTutorial();
        }
    }
}
