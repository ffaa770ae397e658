/*
 * Credits panel shown over the settings screen. Enabling it records the previous current screen as
 * parent if none is set, fills the text with the translated title, version and credits, and
 * rebuilds the scroller. Escape or BackAction hides it, then shows and enables the settings screen
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMCreditsScreen : UIScreen {

        public UIScreen settingsScreen;
        public Text text;
        public ScrollText scrollText;

        public void Start()
        {
            onEnable();
        }
        
        public void Update () {
            // Escape is ignored unless this screen reports itself enabled.
            if (Input.GetKeyDown(KeyCode.Escape) && IsEnable())
            {
                BackAction();
            }
        }

        public override void onEnable()
        {
            base.onEnable();
            if(parentScreen == null)
            {
                parentScreen = currentScreen;
            }

            currentScreen = this;

            SetText();
        }

        void SetText()
        {
            text.text = BMLanguagePack.GetTranslatedString("GAME_TITLE") + "\n\n" +
                BMLanguagePack.GetTranslatedString("GAME_VERSION") + "\n" +
                BMLanguagePack.GetTranslatedString("TID_CREDITS_TEXT");
            // The scroller is rebuilt after the text changes so it works with the new content.
            scrollText.Rebuild();
        }

        public void BackAction()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            HideScreen();
            settingsScreen.ShowScreen();
            settingsScreen.EnableScreen();
        }
    }
}
