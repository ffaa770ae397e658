/*
 * Fills the tutorial's UI labels with translated strings once, when the component starts. Each
 * label gets the text for one BMLanguagePack key, and four of them go through a helper that
 * ensures a trailing newline. Every label in the continue and skip arrays gets the same shared
 * caption.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMTutorialInfo : MonoBehaviour
    {
        public Text      welcomeText;
		
        public Text      takeCake;
		
        public Text      createPizza;
		
        public Text      bakePizza;
		
        public Text      waitOven;
		
        public Text      burnPizza;
		
        public Text      givePizza;
		
        public Text      giveJuice;
		
        public Text      takeMoney;
		
        public Text      customerTime;
		
        public Text      tutorialCompleted;
		
        public Text      upgradeNagScreen;
		
        public Text      juiceWait;
		
        public Text      juicePour;

        public Text      giveCandy;

        public Text[]    continueTexts;
		
        public Text[]    skipTexts;

        /// <summary>
        /// Appends "\n" only when the last character is not already a newline, so "Hi" becomes
        /// "Hi\n" and "Hi\n" stays as is. An empty string gives LastIndexOf -1, which equals
        /// Length-1 of -1, so it is returned unchanged.
        /// </summary>
        private string EnsureEnterAtEndOfString(string value)
        {
            if (value.LastIndexOf('\n') != value.Length - 1)
                return value + "\n";
            return value;
        }
		
        void Start()
        {
            welcomeText.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_1"));
            takeCake.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_2");
            createPizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_3");
            bakePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_4");
			waitOven.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_11");
            givePizza.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_5");
            takeMoney.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_6");
            giveJuice.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_7");

            tutorialCompleted.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_8"));
            burnPizza.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_9"));
            customerTime.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_10"));
            upgradeNagScreen.text = EnsureEnterAtEndOfString(BMLanguagePack.GetTranslatedString("TID_TUTORIAL_12"));
			
            juicePour.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_13");
            juiceWait.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_14");

            giveCandy.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_16");
            // The continue caption is fetched once and assigned to every label in the array, then
            // the same variable is reused for the skip caption; an empty array simply skips its
            // loop.
            string capTmp = BMLanguagePack.GetTranslatedString("TID_CONTINUE");

            for (int i = 0; i < continueTexts.Length; ++i)
            {
                continueTexts[i].text = capTmp;
            }
            capTmp = BMLanguagePack.GetTranslatedString("TID_SKIP");
            for (int i = 0; i < skipTexts.Length; ++i)
            {
                skipTexts[i].text = capTmp;
            }
        }
    }
}
