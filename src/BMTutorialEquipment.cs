using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
using DG.Tweening;

namespace GalleNo.FoodTruck
{
    public class BMTutorialEquipment : MonoBehaviour
    {
        public static bool tutorialEquipment_FryingPanBuy = false;

        public static bool tutorialEquipment_BurgerPlateBuy = false;

        public static bool tutorialEquipment_BeefBuy = false;

        public static bool tutorialEquipment_RollBuy = false;

        public static bool tutorialEquipment_CheeseBuy = false;

        public static bool isTutorial = false;

        public static bool activeCard = false;

        public static bool upgrade = false;

        public static int cardID = -1;

        public Scrollbar scrollbar;

        public ScrollRect scrollRect;

        public Button upgradeButton;

        public GameObject ovenSelectCard;

        public GameObject ovenUpgrade;

        public GameObject congratulationScreen;

        public Transform matT;

        public Transform handT;

        public Transform tapT;

        public Text ovenSelectCardText;

        public Text ovenUpgradeText;

        public Text congratulationBuyText;

        public int selectOvenID = 0;

        void Start()
        {
            ResetTutorial();

            InitOvenUpgrade();
        }

        public void ResetTutorial()
        {
            activeCard = false;
            isTutorial = false;
            upgrade = false;

            scrollRect.enabled = true;
            cardID = -1;

            ovenSelectCard.SetActive(false);
            ovenUpgrade.SetActive(false);
            congratulationScreen.SetActive(false);
        }

        public void InitOvenUpgrade()
        {
            if (tutorialEquipment_FryingPanBuy)
            {
                if (!isTutorial)
                {
                    isTutorial = true;
                    ovenSelectCard.SetActive(true);
                    handT.position = new Vector3(matT.position.x + 0.6f, matT.position.y - 0.5f, matT.transform.position.z + 1.0f);
                    tapT.position = matT.position;
                    ovenUpgrade.SetActive(false);

                    ovenSelectCardText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_1");
                    ovenUpgradeText.text = BMLanguagePack.GetTranslatedString("TID_TUTORIAL_SHOP_2");

                    scrollbar.value = 0.917f;
                    scrollRect.enabled = false;

                    cardID = selectOvenID;

                    upgradeButton.interactable = false;
                }
            }
        }

        void Update()
        {
            if ((isTutorial) && (tutorialEquipment_FryingPanBuy))
            {
                if (activeCard)
                {
                    if (upgrade)
                    {
                        ResetTutorial();
                        tutorialEquipment_FryingPanBuy = false;
                        ShowCongratulation("TID_TUTORIAL_SHOP_END_1");
                    }
                    else
                    {
                        upgradeButton.interactable = true;
                        ovenSelectCard.SetActive(false);
                        ovenUpgrade.SetActive(true);
                    }
                }
                else
                {
                    upgradeButton.interactable = false;
                }
            }

            if (tutorialEquipment_BurgerPlateBuy)
            {
                if (upgrade)
                {
                    if (BMUserCareer.equipment[BMEquipmentParam.Plates].GetCurrentLevel() == 1)
                    {
                        ShowCongratulation("TID_TUTORIAL_SHOP_END_2");
                    }
                }
            }
            else
            {
                if (tutorialEquipment_BeefBuy)
                {
                    if (upgrade)
                    {
                        if (BMUserCareer.equipment[BMEquipmentParam.Salad].GetCurrentLevel() == 1)
                        {
                            ShowCongratulation("TID_TUTORIAL_SHOP_END_3");
                        }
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

        public static void ActiveCard()
        {
            if (isTutorial) activeCard = true;
        }

        public static void UpgradeButton()
        {
            upgrade = true;
        }
    }
}
