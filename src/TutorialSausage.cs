/*
 * Walks the player through cooking one sausage as a chain of steps: put it on a pan, wait for it
 * to cook, plate it, then serve a customer. Each step's handler hides the previous hint and shows
 * the next one. It also swaps the listeners on the pans, plates or customer so that only the next
 * expected action moves the chain forward. The last step hands over to the Gratulations tutorial.
 * OnStop turns the event system back on and clears the pan and plate listeners.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class TutorialSausage : Tutorial
	{
		public GameObject tutorialToPan;
		public GameObject tutorialToPlate;
		public GameObject tutorialToClient;

		public Creator sausageFridge;
		public FryingPan[] fryingPan;
		public Plate[] plates;

		/// <summary>
		/// Customer picked in PutOnPlateAction; its order-completed event ends the chain, and it is
		/// kept so its listeners can be cleared afterward.
		/// </summary>
		private BMCustomer customer;

		/// <summary>
		/// Hides all three hints at scene start so that only OnStart and the step handlers reveal
		/// them.
		/// </summary>
		public override void Start()
		{
			base.Start();
			tutorialToPan.SetActive(false);
			tutorialToPlate.SetActive(false);
			tutorialToClient.SetActive(false);
		}

		public override void OnStart()
		{
			// Turns off every event-system object, then turns back on only the fridge and the
			// pans, so the player can do nothing but put a sausage on a pan.
			GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
			tutorialToPan.SetActive(true);
			sausageFridge.SetActive(true);
			for (int i = 0; i < fryingPan.Length; ++i)
			{
				fryingPan[i].SetActive(true);
				fryingPan[i].RemoveAllListeners();
				fryingPan[i].GetOnPutEvent().AddListener(PutOnPanAction);
			}
		}
		public override void OnStop()
		{
			GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
			GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
			tutorialToPan.SetActive(false);
			tutorialToPlate.SetActive(false);
			tutorialToClient.SetActive(false);
			for (int i = 0; i < fryingPan.Length; ++i)
			{
				fryingPan[i].RemoveAllListeners();
			}
			for (int i = 0; i < plates.Length; ++i)
			{
				plates[i].RemoveAllListeners();
			}
		}

		private void PutOnPanAction()
		{
			tutorialToPan.SetActive(false);
			for (int i = 0; i < fryingPan.Length; ++i)
			{
				fryingPan[i].RemoveAllListeners();
				// Replaces the put listener with the prepare listener, so the next step fires when
				// a pan finishes cooking rather than on another put.
				fryingPan[i].GetOnPrepareEvent().AddListener(EndPrepareAction);
			}
		}

		private void EndPrepareAction()
		{
			tutorialToPlate.SetActive(true);

			for (int i = 0; i < fryingPan.Length; ++i)
			{
				fryingPan[i].RemoveAllListeners();
				// Pans are paused so the cooked sausage waits while the player moves it to a
				// plate.
				fryingPan[i].SetPause(true);
			}
			for (int i = 0; i < plates.Length; ++i)
			{
				// Only plates with a food container are enabled and listened to; a plate whose
				// foodContainer is null stays inactive.
				plates[i].SetActive(plates[i].foodContainer != null);
				plates[i].RemoveAllListeners();
				if (plates[i].foodContainer != null)
				{
					plates[i].GetOnPutEvent().AddListener(PutOnPlateAction);
				}
			}
		}

		private void PutOnPlateAction()
		{
			tutorialToPlate.SetActive(false);
			tutorialToClient.SetActive(true);
			sausageFridge.SetActive(false);
			for (int i = 0; i < fryingPan.Length; ++i)
			{
				fryingPan[i].RemoveAllListeners();
				fryingPan[i].SetPause(false);
				fryingPan[i].SetActive(false);
			}
			for (int i = 0; i < plates.Length; ++i)
			{
				plates[i].RemoveAllListeners();
			}

			// Takes the third entry of the customer list, so the list must hold at least three
			// customers when this runs.
			customer = BMGameplayManager.GetInstance().customerManager.GetCustomerList()[2];
			customer.customerContainer.RemoveAllListeners();
			customer.customerContainer.GetOrderCompletedEvent().AddListener(PutPlateOnCustomerAction);
		}

		private void PutPlateOnCustomerAction()
		{
			tutorialToClient.SetActive(false);
			customer.customerContainer.RemoveAllListeners();
			Tutorial.StartTutorial(Tutorial.Type.Gratulations);
		}
	}
}
