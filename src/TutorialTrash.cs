/*
 * Shows a pause-screen hint about throwing items in the trash, in one of three variants picked by
 * a static field before the tutorial starts. Each static starter acts only while its availability
 * flag is set and no tutorial is active, and clears that flag after starting. The hint closes on a
 * touch or a held left mouse button once three seconds have passed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class TutorialTrash : Tutorial
	{
		public enum TrashType
		{
			Burnt,
			Juice,
			Dessert
		}

		public GameObject tutorialTrash;
		public Text description;
		/// <summary>
		/// Static so the static starters can pick the variant before the instance's OnStart reads
		/// it to choose the description text.
		/// </summary>
		private static TrashType trashType;

		public override void Start()
		{
			base.Start();
			tutorialTrash.SetActive(false);
		}

		public override void OnStart()
		{
			tutorialTrash.SetActive(true);
			GalleNo.TimeManagers.EventSystem.SetActiveAll(false);
			GalleNo.TimeManagers.EventSystem.SetPauseAll(true);

			if (trashType == TrashType.Burnt)
			{
				description.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_24");
			}
			else if (trashType == TrashType.Juice)
			{
				description.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_25");
			}
			else if (trashType == TrashType.Dessert)
			{
				description.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_26");
			}

			StartCoroutine(WaitForTouch());
		}
		public override void OnStop()
		{
			tutorialTrash.SetActive(false);
			GalleNo.TimeManagers.EventSystem.SetActiveAll(true);
			GalleNo.TimeManagers.EventSystem.SetPauseAll(false);
		}

		private IEnumerator WaitForTouch()
		{
			// The hint can't be dismissed during the first three seconds; after that, input is
			// checked once per frame, and any touch or held left button stops the tutorial.
			yield return new WaitForSeconds(3);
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

		public static void StartTutorialBurnt()
		{
			// The flag is cleared only after a successful start, so a call made while another
			// tutorial runs leaves this variant available for later.
			if (Tutorial.availableTrashBurnt && !Tutorial.IsActive())
			{
				trashType = TrashType.Burnt;
				Tutorial.StartTutorial(Tutorial.Type.Trash);
				Tutorial.availableTrashBurnt = false;
			}
		}
		public static void StartTutorialJuice()
		{
			if (Tutorial.availableTrashJuice && !Tutorial.IsActive())
			{
				trashType = TrashType.Juice;
				Tutorial.StartTutorial(Tutorial.Type.Trash);
				Tutorial.availableTrashJuice = false;
			}
		}
		public static void StartTutorialDessert()
		{
			if (Tutorial.availableTrashDessert && !Tutorial.IsActive())
			{
				trashType = TrashType.Dessert;
				Tutorial.StartTutorial(Tutorial.Type.Trash);
				Tutorial.availableTrashDessert = false;
			}
		}
	}
}
