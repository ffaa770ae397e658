/*
 * Teaches collecting payment. While it is shown, all event-system objects are off except the money
 * containers, and a take-money event on any container starts the Plate tutorial.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class TutorialTakeMoney : Tutorial
	{
		public GameObject tutorialTakeMoney;
		public MoneyContainer[] money;

		public override void Start()
		{
			base.Start();
			tutorialTakeMoney.SetActive(false);
		}

		public override void OnStart()
		{
			tutorialTakeMoney.SetActive(true);
			GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
			for (int i = 0; i < money.Length; ++i)
			{
				money[i].RemoveAllListeners();
				money[i].GetOnTakeMoneyEvent().AddListener(MoneyClickAction);
				money[i].SetActive(true);
			}
		}
		public override void OnStop()
		{
			tutorialTakeMoney.SetActive(false);
			for (int i = 0; i < money.Length; ++i)
			{
				// Listeners are cleared on stop so MoneyClickAction no longer fires once the
				// tutorial has ended.
				money[i].RemoveAllListeners();
			}
			GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
		}

		void MoneyClickAction()
		{
			Tutorial.StartTutorial(Tutorial.Type.Plate);
		}
	}
}
