/*
 * Leads the player through juice service: click a dispenser, wait until a slot finishes, click
 * again to stop, then hand the drink to a customer. After that it chains straight into the
 * TakeMoney tutorial. Each handler replaces the listeners of the previous step, and the chosen
 * dispenser and customer are kept in fields so that later handlers can reach them.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Juice tutorial.
    /// Provide instructions for use dispenser.
    /// </summary>
    public class TutorialJuice : Tutorial
    {
        public JuiceDispenser[] juiceDispenser;

        public GameObject tutorialClickJuiceDispenser;
        public GameObject tutorialStopJuiceDispenser;
        public GameObject tutorialPutJuiceToCustomer;

        JuiceDispenser activeDispenser;
        BMCustomer customer;

        public override void Start()
        {
            base.Start();
            tutorialClickJuiceDispenser.SetActive(false);
            tutorialStopJuiceDispenser.SetActive(false);
            tutorialPutJuiceToCustomer.SetActive(false);
        }

        /// <summary>
        /// Starts the juice tutorial.
        /// </summary>
        public override void OnStart()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
            foreach (JuiceDispenser dispenser in juiceDispenser)
            {
                // The first dispenser active in the hierarchy is chosen. If none is,
                // activeDispenser keeps its earlier value, which is null on the first run.
                if (dispenser.gameObject.activeInHierarchy)
                {
                    activeDispenser = dispenser;
                    break;
                }
            }
            activeDispenser.SetActive(true);
            activeDispenser.RemoveAllListeners();
            activeDispenser.GetOnClickEvent().AddListener(OnStartJuiceAction);
            tutorialClickJuiceDispenser.SetActive(true);
        }

        /// <summary>
        /// Stop.
        /// </summary>
        public override void OnStop()
        {
            GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
            GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
            tutorialClickJuiceDispenser.SetActive(false);
            tutorialStopJuiceDispenser.SetActive(false);
            tutorialPutJuiceToCustomer.SetActive(false);
        }

        private void OnStartJuiceAction()
        {
            tutorialClickJuiceDispenser.SetActive(false);
            activeDispenser.RemoveAllListeners();
            foreach (JuiceDispenserSlot s in activeDispenser.slots)
            {
                s.GetJuiceCompletedEvent().RemoveAllListeners();
                s.GetJuiceCompletedEvent().AddListener(JuiceCompletedAction);
            }
        }

        private void JuiceCompletedAction()
        {
            tutorialStopJuiceDispenser.SetActive(true);
            // The dispenser's listeners were already removed in the previous step, so this is its
            // only click handler.
            activeDispenser.GetOnClickEvent().AddListener(OnStopJuiceAction);
            foreach (JuiceDispenserSlot s in activeDispenser.slots)
            {
                // Slots stay paused between the completed juice and the stop click, and
                // OnStopJuiceAction unpauses them.
                s.SetPause(true);
                s.RemoveAllListeners();
            }
        }

        private void OnStopJuiceAction()
        {
            tutorialStopJuiceDispenser.SetActive(false);
            tutorialPutJuiceToCustomer.SetActive(true);
            activeDispenser.RemoveAllListeners();
            foreach (JuiceDispenserSlot s in activeDispenser.slots)
            {
                s.SetPause(false);
            }
            // Takes the third entry of the customer manager's list, so that list must hold at
            // least three customers at this point.
            customer = BMGameplayManager.GetInstance().customerManager.GetCustomerList()[2];
            customer.customerContainer.RemoveAllListeners();
            customer.customerContainer.GetOrderCompletedEvent().AddListener(OnPutJuiceAction);
        }

        private void OnPutJuiceAction()
        {
            tutorialPutJuiceToCustomer.SetActive(false);
            customer.customerContainer.RemoveAllListeners();
            // StartTutorial stops this tutorial first, running OnStop, before TakeMoney begins. No
            // availability flag is cleared here.
            Tutorial.StartTutorial(Type.TakeMoney);
        }
    }
}
