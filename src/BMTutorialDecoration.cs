using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
using DG.Tweening;

namespace GalleNo.FoodTruck
{
    public class BMTutorialDecoration : MonoBehaviour
    {
        public static bool tutorialChairBuy = false;

        public static bool upgrade = false;

        public GameObject congratulationScreen;

        public Text congratulationBuyText;

        void Start()
        {
            ResetTutorial();
        }

        public void ResetTutorial()
        {
            upgrade = false;
            congratulationScreen.SetActive(false);
        }

        void Update()
        {
            if (tutorialChairBuy)
            {
                if (upgrade)
                {
                    if (BMUserCareer.decorationUpgrade[BMDecorationParam.Wall].GetCurrentLevel() == 1)
                    {
                        ShowCongratulation("TID_TUTORIAL_SHOP_END_4");
                    }
                }
            }
        }

        public void ShowCongratulation(string text)
        {
            upgrade = false;

            congratulationBuyText.text = BMLanguagePack.GetTranslatedString(text);

            congratulationScreen.SetActive(true);
        }

        public void HideCongratulation()
        {
            congratulationScreen.SetActive(false);
            SoundsManager.PlaySound(SoundsName.menu1);
        }

        public static void UpgradeButton()
        {
            upgrade = true;
        }
    }
}
