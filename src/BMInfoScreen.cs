/*
 * Shows a popup about an equipment or decoration purchase. A static Init method called before the
 * popup loads stores a translated name, a description and an icon index, and Start copies them
 * into the UI. GoToShop moves to the next level when it is available, sets the matching tutorial
 * purchase flag and the card to preselect, loads the food upgrade scene, and then closes the
 * popup, re-enabling the screen that was current when it opened.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GalleNo.FoodTruck
{
	public class BMInfoScreen : UIScreen
	{
		/// <summary>
		/// These statics carry the popup content across scene loads and keep their last values
		/// until another Init call.
		/// </summary>
		private static string initName = "";
		private static string initDescription = "";
		private static int initID = 0;

		public GameObject mainObject;
		public Sprite[] spriteIcons;
		public Text buttonText;

		public Text name;
		public Text description;
		public Image icon;


		public void Start ()
		{
			SoundsManager.PlaySound (SoundsName.screen_open);
			name.text = initName;
			description.text = initDescription;
			// initID indexes spriteIcons, and the Init methods set it from 0 to 5.
			icon.sprite = spriteIcons[initID];

			buttonText.text = BMLanguagePack.GetTranslatedString ("TID_SHOP");

			onEnable ();
		}

		public override void onEnable ()
		{
			if (parentScreen == null) {
				parentScreen = UIScreen.currentScreen;
			}
			UIScreen.currentScreen = this;
		}

		public void onBack ()
		{			
			if (parentScreen != null) {
				parentScreen.EnableScreen ();
			}

			Destroy (mainObject);
		}


		public void GoToShop() {
			SoundsManager.PlaySound(SoundsName.menu1);

			int id = BMUserCareer.GetCurrentLevelID ();
			// Moves on to the next level if it is unlocked.
			if ((id + 1) < BMUserCareer.maxLevel && BMUserCareer.levelInfo [id + 1].available) {
				BMUserCareer.currentLevel ++;
			}

			// Id 0 preselects no equipment card, ids 1 and 3 both request equipment card 3, id 2
			// requests card 2, id 4 requests card 4, and id 5 opens the decoration tab with
			// decoration card 0.
			if (initID == 0) {
				BMTutorialEquipment.tutorialEquipment_FryingPanBuy = true;
				UnityEngine.SceneManagement.SceneManager.LoadScene (BMScenesList.FoodUpgrade);
			} else if (initID == 1) {
				BMTutorialEquipment.tutorialEquipment_BurgerPlateBuy = true;
				BMEquipmentScroll.ActiveItem(3);
				UnityEngine.SceneManagement.SceneManager.LoadScene (BMScenesList.FoodUpgrade);
			} else if (initID == 2) {
				BMTutorialEquipment.tutorialEquipment_BeefBuy = true;
				BMEquipmentScroll.ActiveItem(2);
				UnityEngine.SceneManagement.SceneManager.LoadScene (BMScenesList.FoodUpgrade);
			} else if (initID == 3) {
				BMTutorialEquipment.tutorialEquipment_RollBuy = true;
				BMEquipmentScroll.ActiveItem(3);
				UnityEngine.SceneManagement.SceneManager.LoadScene (BMScenesList.FoodUpgrade);
			} else if (initID == 4) {
				BMTutorialEquipment.tutorialEquipment_CheeseBuy = true;
				BMEquipmentScroll.ActiveItem(4);
				UnityEngine.SceneManagement.SceneManager.LoadScene (BMScenesList.FoodUpgrade);
			} else if (initID == 5) {
				BMTutorialDecoration.tutorialChairBuy = true;
				UpgradeMenu.ActiveDecorationTab();
				BMDecorationScroll.ActiveItem(0);
				UnityEngine.SceneManagement.SceneManager.LoadScene (BMScenesList.FoodUpgrade);
			}

			// onBack still runs after the scene load is requested; an id outside 0 to 5 only
			// closes the popup.
			onBack ();
		}

		public static void InitOven()
		{
			initName = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_NAME_1");
			initDescription = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_1");
			initID = 0;
		}
		
		public static void InitPlate()
		{
			initName = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_NAME_2");
			initDescription = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_2");			
			initID = 1;
		}
		public static void InitBeefBuy()
		{
			initName = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_NAME_3");
			initDescription = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_3");			
			initID = 2;
		}
		public static void InitRollBuy()
		{
			// InitRollBuy and InitCheeseBuy reuse the same texts as InitBeefBuy; only the id
			// differs.
			initName = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_NAME_3");
			initDescription = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_3");			
			initID = 3;
		}
		public static void InitCheeseBuy()
		{
			initName = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_NAME_3");
			initDescription = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_3");			
			initID = 4;
		}
		public static void InitDecoration()
		{
			initName = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_NAME_4");
			initDescription = BMLanguagePack.GetTranslatedString ("TID_INFO_POPUP_4");			
			initID = 5;
		}
	}
} // namespace
