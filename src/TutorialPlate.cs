/*
 * Prompts the player to take a plate. Everything except the plate creator is deactivated, and the
 * first click on it moves straight to the Sausage tutorial.
 */
using System;
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Plate tutorial.
    /// Provide instructions for spawn plate.
    /// </summary>
    public class TutorialPlate : Tutorial
    {
        public GameObject tutorialPlate;

        public Creator platesCreator;

        public override void Start()
        {
            base.Start();
            tutorialPlate.SetActive(false);
        }

        /// <summary>
        /// Starts the plate tutorial.
        /// </summary>
        public override void OnStart()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);


            tutorialPlate.SetActive(true);
            platesCreator.SetActive(true);
            platesCreator.RemoveAllListeners();
            platesCreator.GetOnClickEvent().AddListener(PlateClickAction);
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            // No flag is cleared and no unpause is issued here, since OnStart never paused
            // anything.
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            tutorialPlate.SetActive(false);
            platesCreator.RemoveAllListeners();
        }

        private void PlateClickAction()
        {
            // StartTutorial runs this tutorial's OnStop before starting Sausage, which reactivates
            // the event objects and removes the creator listener.
            Tutorial.StartTutorial(Type.Sausage);
        }
    }
}
