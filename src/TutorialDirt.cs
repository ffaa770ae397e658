/*
 * Guides the player to clean the floor with the cloth. All event objects are deactivated and
 * paused except the cloth, and the cloth's prepare event ends the tutorial. Start only hides the
 * overlay, so this tutorial runs only when other code calls StartTutorial with its type.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Dirt tutorial.
    /// Provide instructions for cleaning floor.
    /// </summary>
    public class TutorialDirt : Tutorial
    {
        public GameObject tutorialDirt;
        public CleaningCloth cleaningCloth; 

        public override void Start()
        {
            base.Start();
            tutorialDirt.SetActive(false);
        }

        /// <summary>
        /// Starts the dirt tutorial.
        /// </summary>
        public override void OnStart()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(true);

            cleaningCloth.SetActive(true);
            cleaningCloth.SetPause(false);
            cleaningCloth.RemoveAllListeners();
            cleaningCloth.GetOnPrepareEvent().AddListener(CleaningCompleted);

            tutorialDirt.SetActive(true);
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
            tutorialDirt.SetActive(false);
            cleaningCloth.RemoveAllListeners();

            // Once stopped, the tutorial is marked as seen; Tutorial.Save persists this.
            availableDirt = false;
        }

        private void CleaningCompleted()
        {
            StopTutorial();
        }
    }
}
