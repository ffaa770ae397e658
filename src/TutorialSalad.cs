/*
 * Shows the salad hint and limits input to the salad stations. All event objects are deactivated
 * and paused, then each salad is reactivated and unpaused. The first recover event from any salad
 * ends the tutorial, and OnStop restores everything and marks the tutorial as seen.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Salad tutorial.
    /// Provide instructions for use salad.
    /// </summary>
    public class TutorialSalad : Tutorial
    {
        public GameObject tutorialSalad;
        public Salad[] salad;

        public override void Start()
        {
            base.Start();
            tutorialSalad.SetActive(false);
        }

        /// <summary>
        /// Starts the salad tutorial.
        /// </summary>
        public override void OnStart()
        {
            tutorialSalad.SetActive(true);
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(true);

            foreach (Salad s in salad)
            {
                s.SetActive(true);
                s.SetPause(false);
                s.RemoveAllListeners();
                // Listeners are cleared first, so during the tutorial the salad's recover event
                // calls only RecoverAction.
                s.GetOnRecoverEvent().AddListener(RecoverAction);
            }
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            tutorialSalad.SetActive(false);
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);

            foreach (Salad s in salad)
            {
                s.RemoveAllListeners();
            }

            availableSalad = false;
        }

        private void RecoverAction()
        {
            StopTutorial();
        }
    }
}
