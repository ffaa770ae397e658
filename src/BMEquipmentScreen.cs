/*
 * Runs the food upgrade screen. On start it refreshes equipment unlocks and the overall upgrade
 * progress bar, shows a one-time tutorial hint remembered in PlayerPrefs, and turns on the toggle
 * of either the tutorial card or the first card. It then registers itself as the current screen
 * and hooks the menu bar's back button. Other code uses the static showEquipmentItem to pick an
 * equipment card once layout has run, and UpdateProgress to animate the bar toward its new value
 * through the instance stored in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


namespace GalleNo.FoodTruck
{
	public class BMEquipmentScreen : UIScreen
	{
		public static int showEquipmentItem = -1;
		private static BMEquipmentScreen instance;
		public static bool activeButtonSound = false;

		public Image equipmentUpgradeProgress;
		public Text foodUpgradesText;
		public ShopScrollItem firstItem;

		public ShopScrollItem tutorialItem;
		public GameObject tutorialInfo;
		public VerticalLayout verticalLayout;

		float tutorialInfoTime;
		float currentEquipmentUpgrade;


		void Awake ()
		{
			instance = this;

			// The menu bar scene is added only if it is not already loaded, which avoids a second
			// copy.
			if (!IsLoaded (BMScenesList.MenuBar)) {
				LoadSceneAdditive (BMScenesList.MenuBar);
			}
			tutorialInfo.SetActive (false);
		}

		public void Start ()
		{
			BMUserCareer.CheckUnlockEquipment();
			BMUserCareer.UpdateEquipmentUpgrade ();
			currentEquipmentUpgrade = BMUserCareer.GetEquipmentProgress ();
			equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;
			foodUpgradesText.text = BMLanguagePack.GetTranslatedString ("TID_FOOD_UPGRADES");

			activeButtonSound = false;
			// A missing key reads as 0, meaning the hint has never been shown; it is set to 1
			// right away so the hint appears only once.
			bool showTutorial = PlayerPrefs.GetInt ("FoodUpgradesTutorial", 0) == 0;
			tutorialInfo.SetActive (showTutorial);
			if (showTutorial) {
				PlayerPrefs.SetInt ("FoodUpgradesTutorial", 1);
				// The show time is recorded so CloseTutorialInfo can ignore taps during the first
				// two seconds.
				tutorialInfoTime = Time.realtimeSinceStartup;
				tutorialItem.GetToggle().isOn = true;
			} else if (firstItem != null) {
				firstItem.GetToggle().isOn = true;
			}
			onEnable ();

			if (showEquipmentItem >= 0) {
				StartCoroutine(ShowEquipment());
			}
		}


		public override void onEnable ()
		{
			base.onEnable ();

			// Only the first enable records a parent, so re-enabling does not overwrite where back
			// should lead.
			if (parentScreen == null) {
				parentScreen = UIScreen.currentScreen;
			}
			UIScreen.currentScreen = this;
			
			BMMenuBar.SetBackType (BMMenuBar.BackType.Back);
			BMMenuBar.SetDelegateFunction (onBack);
		}


		public IEnumerator ShowEquipment()
		{
			// Waiting one frame lets the vertical layout build its children before ShowItem
			// searches them.
			yield return new WaitForEndOfFrame();

			ShowItem(showEquipmentItem);
			// Reset to -1 so later loads of this screen do not select the card again.
			showEquipmentItem = -1;
		}

		public void ShowItem(int equipmentId) {
			if (verticalLayout == null) {
				return;
			}

			// Scans the layout's children for the first KitchenItem with the given id, scrolls to
			// it and turns its toggle on; nothing happens when no child matches.
			for (int i = 0; i < verticalLayout.transform.childCount; i++) {
				KitchenItem item = verticalLayout.transform.GetChild(i).GetComponent<KitchenItem>();
				if (item != null && item.equipmentId == equipmentId) {
					verticalLayout.ShowItem(i);
					item.GetToggle().isOn = true;
					break;
				}
			}
		}


		private IEnumerator FillProgress ()
		{
			BMUserCareer.UpdateEquipmentUpgrade ();
			float target = BMUserCareer.GetEquipmentProgress ();
			if (target >= 1.0f) {
				// Every run that finds full progress calls AddValue(1.0f) on this achievement.
				Achievements.GetAchievement (AchievementType.Achi_11).AddValue (1.0f);
			}
			WaitForEndOfFrame w = new WaitForEndOfFrame ();
			while (true) {
				// Each frame the bar moves toward target by a fraction based on deltaTime * 0.2,
				// and the loop runs until the value equals target exactly.
				currentEquipmentUpgrade = QuamelixUtility.Lerp (currentEquipmentUpgrade, target, Time.deltaTime * 0.2f);
				equipmentUpgradeProgress.fillAmount = currentEquipmentUpgrade;

				if (currentEquipmentUpgrade == target) {
					break;
				}
				yield return w;
			}
		}

		public void onBack ()
		{
			// These purchase flags are set by the info popup's GoToShop; leaving clears them
			// before returning to the main menu.
			BMTutorialEquipment.tutorialEquipment_FryingPanBuy = false;
			BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = false;
			BMTutorialEquipment.tutorialEquipment_BeefBuy = false;
			BMTutorialEquipment.tutorialEquipment_CheeseBuy = false;
			BMTutorialEquipment.tutorialEquipment_RollBuy = false;
			LoadScene (BMScenesList.MainMenu);
		}

		public void PlayButton()
		{
			LoadScene (BMScenesList.LevelSelect);
		}


		public static void UpdateProgress() {
			// Does nothing until a screen instance has run Awake.
			if (instance != null) {
				instance.StartCoroutine (instance.FillProgress ());
			}
		}


		public void CloseTutorialInfo() {
			// Example: the hint appears at 10.0 s, so a tap at 11.5 s is ignored and a tap at 12.1
			// s closes it.
			if (tutorialInfoTime + 2.0f > Time.realtimeSinceStartup) {
				return;
			}

			tutorialInfo.SetActive (false);
		}
	}
} // namespace
