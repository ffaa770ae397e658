/*
 * Teaches the fryer in three stages: clicking a fryer starts it, its prepare event shows the stop
 * hint and pauses the fryers, and a further click ends the tutorial. Every fryer gets the same
 * listener, so whichever one the player uses advances all of them to the next step.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Fryer tutorial.
    /// Provide instructions for use fryer.
    /// </summary>
    public class TutorialFryer : Tutorial
    {
        public GameObject tutorialStart;
        public GameObject tutorialStop;
        public Fryer[] fryers;

        public override void Start()
        {
            base.Start();
            tutorialStart.SetActive(false);
            tutorialStop.SetActive(false);
            // Requires the flag, no running or pending tutorial, and a fryer level of at least 0.
            if (availableFryer && !Tutorial.IsActive() && (BMUserCareer.equipment[BMEquipmentParam.Fryer].GetCurrentLevel() >= 0))
                StartCoroutine(StartTutorialCoroutine(type));
        }

        /// <summary>
        /// Starts the fryer tutorial.
        /// </summary>
        public override void OnStart()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            tutorialStart.SetActive(true);
            foreach (Fryer f in fryers)
            {
                f.SetActive(true);
                f.RemoveAllListeners();
                f.GetOnClickEvent().AddListener(StartFryerAction);
            }

        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
            tutorialStart.SetActive(false);
            tutorialStop.SetActive(false);

            foreach (Fryer f in fryers)
            {
                f.RemoveAllListeners();
            }

            availableFryer = false;
        }

        private void StartFryerAction()
        {
            tutorialStart.SetActive(false);
            foreach (Fryer f in fryers)
            {
                f.RemoveAllListeners();
                // Listeners are swapped rather than added, so a second click while cooking does
                // not trigger the start step again.
                f.GetOnPrepareEvent().AddListener(PrepareFryerAction);
            }
        }

        private void PrepareFryerAction()
        {
            tutorialStop.SetActive(true);
            foreach (Fryer f in fryers)
            {
                // The fryers are paused before the stop-click listener is attached, and OnStop
                // unpauses them through SetPauseAll(false).
                f.SetPause(true);
                f.RemoveAllListeners();
                f.GetOnClickEvent().AddListener(StopFryerAction);
            }
        }

        private void StopFryerAction()
        {
            StopTutorial();
        }
    }
}
