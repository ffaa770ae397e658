/*
 * Confirmation dialog in its own scene, loaded additively. Callers set the message and callbacks
 * through static members before loading, because the instance exists only after the load; Start
 * copies the text into the UI. Either button, Escape or the menu bar back runs the matching
 * callback, re-enables the screen that was current when the dialog opened, clears the callbacks
 * and unloads the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMYesNoScreen : UIScreen
    {
        public delegate void Function();
        /// <summary>
        /// Reset does not clear this, so the old text stays until the next SetText.
        /// </summary>
        private static string text;
        private static Function functionYes;
        private static Function functionNo;

        public Text windowText;
        public Text yesText;
        public Text noText;

        public void Start()
        {
            SoundsManager.PlaySound(SoundsName.screen_open);
            windowText.text = text;
            yesText.text = BMLanguagePack.GetTranslatedString("TID_YES");
            noText.text = BMLanguagePack.GetTranslatedString("TID_NO");

            onEnable();
        }

        public override void onEnable()
        {
            base.onEnable();

            if (parentScreen == null)
                parentScreen = currentScreen;

            currentScreen = this;

            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            // The menu bar back button acts as No.
            BMMenuBar.SetDelegateFunction(NoButton);
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
            {
                NoButton();
            }
        }

        public void YesButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);

            // A null callback is allowed; the button still closes the dialog.
            if (functionYes != null)
                functionYes();

            Close(); 
        }

        public void NoButton()
        {
            SoundsManager.PlaySound(SoundsName.menu1);

            if (functionNo != null)
                functionNo();

            Close();
        }

        public void onBack()
        {
            NoButton();
        }

        private void Close()
        {
            if (parentScreen != null) parentScreen.EnableScreen();

            // Callbacks are cleared so a later dialog opened without SetDelegateFunction cannot
            // run old ones.
            Reset();
            SceneManager.UnloadSceneAsync(BMScenesList.YesNo);
        }

        public static void SetText(string text)
        {
            BMYesNoScreen.text = text;
        }

        public static void SetDelegateFunction(Function yes, Function no)
        {
            functionYes = yes;
            functionNo = no;
        }

        public static void Reset()
        {
            functionNo = null;
            functionYes = null;
        }
    }
}
