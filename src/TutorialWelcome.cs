/*
 * Shows the opening welcome screen and pauses gameplay and all event-system objects until the
 * player skips or continues. Start launches it while its flag is set and no tutorial is running.
 * Continuing chains into the Juice tutorial.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class TutorialWelcome : Tutorial
	{
		public GameObject mainObject;

		public override void Awake()
		{
			base.Awake();

			if (mainObject != null)
			{
				mainObject.SetActive(false);
			}
		}

		public override void Start()
		{
			base.Start();

			if (Tutorial.availableWelcome && !Tutorial.IsActive())
			{
				StartCoroutine(StartTutorialCoroutine(type));
			}
		}

		public override void OnStart()
		{
			if (mainObject != null)
			{
				mainObject.SetActive(true);
			}
			BMGameplayManager.pause = true;
			GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
		}
		public override void OnStop()
		{
			if (mainObject != null)
			{
				mainObject.SetActive(false);
			}
			// Cleared on every stop, whether by skip or continue, so Start won't show the welcome
			// again.
			Tutorial.availableWelcome = false;
			BMGameplayManager.pause = false;
			GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
		}

		public void SkipButton()
		{
			SoundsManager.PlaySound(global::SoundsName.menu1);
			Tutorial.StopTutorial();
		}
		public void ContinueButton()
		{
			SoundsManager.PlaySound(global::SoundsName.menu1);
			Tutorial.StopTutorial();
			// Runs after StopTutorial, so the welcome is closed before the Juice tutorial is
			// started.
			Tutorial.StartTutorial(Tutorial.Type.Juice);
		}
	}
}
