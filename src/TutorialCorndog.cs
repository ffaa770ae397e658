/*
 * Walks the player through making a corndog in four steps: moving dough, putting it in a pan,
 * waiting for it to cook and using it. Each handler clears the listeners on the previous step's
 * objects and subscribes the next callback, so only the intended action advances the tutorial. The
 * last step calls StopTutorial, which restores all event objects and marks the tutorial as done.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Corndog tutorial.
    /// Provide instructions for use corndog and pan.
    /// </summary>
    public class TutorialCorndog : Tutorial
    {
        public GameObject tutorialToDough;
        public GameObject tutorialToPan;
        public Creator corndogFridge;
        public CornCake[] dough;
        public FryingPan[] pans;

        public override void Start()
        {
            tutorialToDough.SetActive(false);
            tutorialToPan.SetActive(false);
            // Starts only while the flag is set, no tutorial is running or pending, and the
            // corndog fridge has a level of 0 or more.
            if (availableCorndog && !IsActive() && (BMUserCareer.equipment[BMEquipmentParam.CorndogFridge].GetCurrentLevel() >= 0))
                StartCoroutine(StartTutorialCoroutine(type));
        }

        /// <summary>
        /// Starts the corndog tutorial.
        /// </summary>
        public override void OnStart()
        {
            tutorialToDough.SetActive(true);
            // Everything is deactivated first; the fridge and dough are then switched back on, so
            // only they respond.
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            corndogFridge.SetActive(true);

            foreach (CornCake d in dough)
            {
                d.RemoveAllListeners();
                d.SetActive(true);
                d.GetOnPutEvent().AddListener(CorndogToDoughAction);
            }
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
            tutorialToDough.SetActive(false);
            tutorialToPan.SetActive(false);

            foreach (CornCake d in dough)
            {
                d.RemoveAllListeners();
            }
            foreach (FryingPan p in pans)
            {
                p.RemoveAllListeners();
            }

            // Cleared on every stop, including a stop forced by another StartTutorial call, so the
            // tutorial is not offered again.
            availableCorndog = false;
        }

        private void CorndogToDoughAction()
        {
            tutorialToDough.SetActive(false);
            tutorialToPan.SetActive(true);
            // The fridge is told to drop and is switched off before the pan step begins.
            corndogFridge.OnDrop();
            corndogFridge.SetActive(false);
            foreach (CornCake d in dough)
            {
                d.RemoveAllListeners();
            }
            foreach (FryingPan p in pans)
            {
                p.RemoveAllListeners();
                p.SetActive(true);
                p.GetOnPutEvent().AddListener(CorndogToPanAction);
            }
        }

        private void CorndogToPanAction()
        {
            tutorialToPan.SetActive(false);
            foreach (CornCake d in dough)
            {
                d.OnDrop();
                d.SetActive(false);
            }
            foreach (FryingPan p in pans)
            {
                p.RemoveAllListeners();
                p.GetOnPrepareEvent().AddListener(CorndogCompletedAction);
            }
        }

        private void CorndogCompletedAction()
        {
            // Cooking is done, so all objects become active again while the pans stay paused until
            // the corndog is used.
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            foreach (FryingPan p in pans)
            {
                p.RemoveAllListeners();
                p.SetPause(true);
                p.GetOnUseEvent().AddListener(OnUseCorndogAction);
            }
        }

        private void OnUseCorndogAction()
        {
            StopTutorial();
        }
    }
}
