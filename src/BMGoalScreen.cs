/*
 * Shows the level goal popup at level start with the level number and the score needed for the
 * first star. It pauses gameplay and freezes its animator until the Gameplay scene is loaded and
 * the Loading scene is gone, then plays the In animation with a sound. CloseEvent re-enables the
 * screen that was current when the popup opened, unloads the Goal scene, reactivates all event
 * systems and unpauses gameplay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GalleNo.TimeManagers;

namespace GalleNo.FoodTruck
{
	public class BMGoalScreen : UIScreen
	{
		public Animator anim;
		public Text titleText;
		public Text goalText;

		public void Start ()
		{
			int currentLevel = BMUserCareer.GetCurrentLevelID ();
			BMLevelInfo level = BMUserCareer.levelInfo [currentLevel];

			titleText.text = BMLanguagePack.GetTranslatedString ("TID_LEVEL") + " " + (currentLevel + 1);
			// starsScore[0] is the one-star threshold, which the popup shows as the goal.
			goalText.text = "" + level.starsScore[0];

			BMGameplayManager.pause = true;

			// Speed 0 holds the animator still until OnLoad starts the In animation.
			anim.speed = 0;

			onEnable ();
			StartCoroutine(OnLoad ());
		}

		public override void onEnable ()
		{
			if (parentScreen == null) {
				parentScreen = UIScreen.currentScreen;
			}
			UIScreen.currentScreen = this;
		}

		private IEnumerator OnLoad ()
		{
			// Checks every 0.2 s until gameplay is ready and the loading scene has gone.
			while (!IsLoaded (BMScenesList.Gameplay) || IsLoaded (BMScenesList.Loading)) {
				yield return new WaitForSeconds (0.2f);
			}

			anim.speed = 1;
			anim.Play ("In", 0, 0);
			
			SoundsManager.PlaySound (SoundsName.level_start_goal_in);
		}
		
		public void HideEvent ()
		{
			SoundsManager.PlaySound (SoundsName.level_start_goal_out);
		}

		public void CloseEvent ()
		{
			// parentScreen was recorded in onEnable, so this is the screen that opened the goal
			// popup.
			parentScreen.EnableScreen ();
			UnloadSceneAsync (BMScenesList.Goal);
			GalleNo.TimeManagers.EventSystem.SetActiveAll (true);

			BMGameplayManager.pause = false;
		}
	} // class
} // namespace
