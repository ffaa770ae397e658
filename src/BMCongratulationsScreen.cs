/*
 * End-of-game screen. On Start it plays a sound, sets the translated texts, and sums the player's
 * stars across all levels against a ceiling of three per level. It also shows interior and
 * equipment upgrade progress as fill bars and whole percentages. MainMenu stops the music and
 * loads the main menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
    public class BMCongratulationsScreen : UIScreen {

        public Text title;
        public Text text1;
        public Text text2;
        public Text stars;
        public Text shop1;
        public Text shop2;
        public Image kitchenUpgradeProgress;
        public Image interiorUpgradeProgress;

        // Use this for initialization
        public void Start () {

            SoundsManager.PlaySound(SoundsName.screen_open);

            currentScreen = this;
            title.text = BMLanguagePack.GetTranslatedString("TID_CONGRATULATIONS");
            text1.text = BMLanguagePack.GetTranslatedString("TID_FINISH_GAME");
            text2.text = BMLanguagePack.GetTranslatedString("TID_MORE_INFO");

            int levelCount = BMUserCareer.levelInfo.Length;
            int countUserStars = 0;
            // Three stars per level is the maximum, e.g. 20 levels give "n/60".
            int maxStars = levelCount * 3;
            for (int i = 0; i < levelCount; i++)
            {
                countUserStars += BMUserCareer.levelInfo[i].userStars;
            }
            stars.text = countUserStars + "/" + maxStars;

            // Each Update call comes before its matching Get, the same order BMDecorationScreen
            // uses before reading interior progress.
            BMUserCareer.UpdateInteriorUpgrade();
            float decorationProgress = BMUserCareer.GetInteriorProgress();
            interiorUpgradeProgress.fillAmount = decorationProgress;
            // Truncates rather than rounds: 0.999 shows "99%", so 100% appears only at exactly
            // 1.0.
            shop2.text = ((int)(decorationProgress*100)).ToString() + "%";

            BMUserCareer.UpdateEquipmentUpgrade();
            float foodProgress = BMUserCareer.GetEquipmentProgress();
            kitchenUpgradeProgress.fillAmount = foodProgress;
            shop1.text = ((int)(foodProgress * 100)).ToString() + "%";
            
        }

        public void MainMenu()
        {
            SoundsManager.StopMusic();
            SoundsManager.PlaySound(SoundsName.menu1);
            SceneManager.LoadScene(BMScenesList.MainMenu);
        }

        public void onBack()
        {
            
        }
    }
}
