/*
 * Shows a hint about the warmer and pauses the event system while the hint is up. Start launches
 * it when its availability flag is set, no tutorial is running and the warmer's current level is
 * at least 0. It closes on a touch or left click after 1.5 seconds.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class TutorialWarmer : Tutorial
	{
		public GameObject tutorialWarmer;

		public override void Start()
		{
			base.Start();
			tutorialWarmer.SetActive(false);

			if (Tutorial.availableWarmer && !Tutorial.IsActive() && BMUserCareer.equipment[BMEquipmentParam.Warmer].GetCurrentLevel() >= 0)
			{
				StartCoroutine(StartTutorialCoroutine(type));
			}
		}

		public override void OnStart()
		{
			tutorialWarmer.SetActive(true);
			GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
			GalleNo.TimeManagers.EventSystem.SetPauseAll(true);

			StartCoroutine(WaitForTouch());
		}
		public override void OnStop()
		{
			tutorialWarmer.SetActive(false);
			GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
			GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
			// Clearing the flag here means Start won't launch the hint again once it has been
			// closed.
			Tutorial.availableWarmer = false;
		}

		private IEnumerator WaitForTouch()
		{
			yield return new WaitForSeconds(1.5f);
			WaitForEndOfFrame eof = new WaitForEndOfFrame();
			while (true)
			{
				if (Input.touchCount > 0 || Input.GetMouseButton(0))
				{
					break;
				}
				yield return eof;
			}
			Tutorial.StopTutorial();
		}
	}
}
