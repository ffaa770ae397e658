/*
 * Points the player at a sauce creator that needs refilling, and ends on the first click on any of
 * them. Everything is deactivated and paused, then the sauce creators are reactivated with a click
 * listener. OnStop undoes both and marks the tutorial as seen.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Sauce tutorial.
    /// Provide instructions for use sauce.
    /// </summary>
    public class TutorialSauce : Tutorial
    {
        public GameObject tutorialSouce;
        public Transform hand;
        public SauceCreator[] sauce;

        public override void Start()
        {
            base.Start();
            tutorialSouce.SetActive(false);
        }

        public override void OnStart()
        {
            tutorialSouce.SetActive(true);
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(true);

            foreach (SauceCreator s in sauce)
            {
                s.SetActive(true);
                s.RemoveAllListeners();
                s.GetOnClickEvent().AddListener(RecoverAction);
                // The hand moves to each creator whose GameObject is active and whose amount is
                // below 1. With several matches, the last one in the array wins; with none, the
                // hand stays where it was.
                if (s.gameObject.activeSelf && s.GetAmount() < 1f)
                {
                    hand.position = s.transform.position;
                }

            }
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
            tutorialSouce.SetActive(false);

            foreach (SauceCreator t in sauce)
            {
                t.RemoveAllListeners();
            }

            availableSauce = false;
        }

        private void RecoverAction()
        {
            StopTutorial();
        }
    }
}
