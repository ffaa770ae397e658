/*
 * Lets the player pick a language. SelectLanguage stores the id, rebuilds the language pack from
 * the bundled sm_gameTexts resource unless texts are read from a URL, refreshes achievement
 * translations, and returns to the settings screen. Escape returns the same way while this screen
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;


namespace GalleNo.FoodTruck
{
	public class BMLanguageScreen : UIScreen
	{
		public UIScreen settingsScreen;


		void Start ()
		{
			onEnable ();
		}

		public override void onEnable ()
		{
			base.onEnable ();

			if (parentScreen == null) {
				parentScreen = UIScreen.currentScreen;
			}
			UIScreen.currentScreen = this;
		}

		public void SelectLanguage(int id) {
			BMUserCareer.languageId = id;

			if (!BMUserCareer.readFromURL) {
				// The text table is parsed again with the new language id so later lookups return
				// the new language.
				BMLanguagePack.Create (new System.IO.MemoryStream((Resources.Load("sm_gameTexts") as TextAsset).bytes), BMUserCareer.languageId);
			}
			Achievements.ResetTranslation ();
			BackAction();
		}
		
		public void Update ()
		{
			if (Input.GetKeyDown (KeyCode.Escape) && IsEnable ()) {
				BackAction();
			}
		}

		public void BackAction() {
			SoundsManager.PlaySound(SoundsName.menu1);
			// This screen is hidden first, then the settings screen is both shown and enabled so
			// it takes input again.
			HideScreen ();
			settingsScreen.ShowScreen ();
			settingsScreen.EnableScreen ();
		}
	}
} // namespace
