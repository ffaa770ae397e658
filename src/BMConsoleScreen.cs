/*
 * Numeric code console. Digit buttons call AddValue, which builds a three-digit number; after the
 * third digit, CheckCode runs the matching action and the entry resets. Codes unlock levels (up to
 * 200, one, or five), add money in three amounts, jump to the congratulations scene, activate
 * diakryticScreen, or open the food upgrade screen on a preset item. Any other code does nothing.
 * Awake loads MenuBar if it is missing, and its back button returns to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMConsoleScreen : UIScreen {

        public Text codeText;
        public GameObject diakryticScreen;
        int counter;
        int code;

        public void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
            {
                LoadSceneAdditive(BMScenesList.MenuBar);
            }
        }

        // Use this for initialization
        public void Start () {
            counter = 0;
            code = 0;
            codeText.text = "";
            onEnable();
        }

        public override void onEnable()
        {
            currentScreen = this;
            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);
        }

        void CheckCode()
        {
            // Each matched code returns at once, so at most one action runs per entry.
            if (code == 100)
            {
                // Once every level is available, the remaining passes find nothing to open and
                // return immediately.
                for (int i = 0; i < 200; i++)
                {
                    UnlockOneLevel();
                }

                // The refresh calls come after the level changes so they see the new availability.
                BMUserCareer.UpdateDishesLock();
                BMUserCareer.CheckUnlockEquipment();

                return;
            }

            if (code == 101)
            {
                UnlockOneLevel();

                BMUserCareer.UpdateDishesLock();
                BMUserCareer.CheckUnlockEquipment();

                return;
            }

            if (code == 105)
            {
                for (int i = 0; i < 5; i++)
                {
                    UnlockOneLevel();
                }

                BMUserCareer.UpdateDishesLock();
                BMUserCareer.CheckUnlockEquipment();

                return;
            }

            if (code == 200)
            {
                UserCareer.Instance.AddMoney(1000);
                return;
            }
            if (code == 201)
            {
                UserCareer.Instance.AddMoney(10000);
                return;
            }
            if (code == 202)
            {
                UserCareer.Instance.AddMoney(9999999);
                return;
            }

            if (code == 205)
            {
                SceneManager.LoadScene(BMScenesList.Congratulations);
                return;
            }

            if (code == 301)
            {
                diakryticScreen.SetActive(true);
                return;
            }

            if (code == 401)
            {
                BMEquipmentScreen.showEquipmentItem = BMEquipmentParam.CorndogCake;
                SceneManager.LoadScene(BMScenesList.FoodUpgrade);
                return;
            }
        }

        /// <summary>
        /// Opens the first level that is not yet available, gives it one star and sets currentLevel
        /// to its one-based number. For example, if indices 0 to 2 are open, index 3 opens and
        /// currentLevel becomes 4. Does nothing once every level is available.
        /// </summary>
        void UnlockOneLevel()
        {
            int levelCount = BMUserCareer.levelInfo.Length;
            for (int i = 0; i < levelCount; i++)
            {
                if (!BMUserCareer.levelInfo[i].available)
                {
                    BMUserCareer.currentLevel = i + 1;
                    BMUserCareer.levelInfo[i].available = true;                
                    BMUserCareer.levelInfo[i].userStars = 1;
                    return;
                }            
            }
        }

        /// <summary>
        /// Digits accumulate in base ten: pressing 1, 0, 5 gives 1, then 10, then 105, which runs
        /// the five-level unlock. A leading 0 counts only toward the three digits, so 0, 2, 0
        /// yields 20 and matches nothing.
        /// </summary>
        public void AddValue(int value)
        {        
            if (counter > 0)
            {
                code = code * 10;
            }
            code += value;
            codeText.text = "" + code;
            counter++;
            // Every third digit ends the entry whether or not it matched, then the code, counter
            // and display are cleared.
            if (counter >= 3)
            {
                CheckCode();
                counter = 0;
                code = 0;
                codeText.text = "";
            }
        }

        public void onBack()
        {
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
