/*
 * Candy purchase button: each press adds one candy, takes candyCost money and refreshes the
 * display. The button is disabled once the count reaches the maximum or money drops below the
 * cost, and each child of fillBar marks one owned candy.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    [RequireComponent(typeof(Button))]
    public class BuyCandyBtn : MonoBehaviour {

        public Transform fillBar;

        public Text priceText;

        public void Awake()
        {
            priceText.text = BMUserCareer.candyCost.ToString();
            CheckIfMaximum();
            UpdateBar();
        }

        public void BuyCandy()
        {
            SoundsManager.PlaySound(SoundsName.menu1);
            BMUserCareer.candyCurrNum += 1;
            UserCareer.Instance.TakeMoney(BMUserCareer.candyCost);
            CheckIfMaximum();
            UpdateBar();
        }

        /// <summary>
        /// Runs after every purchase, so the press that reaches the maximum or leaves too little
        /// money disables the button.
        /// </summary>
        private bool CheckIfMaximum()
        {
            if (BMUserCareer.candyCurrNum >= BMUserCareer.candyMaxNum || BMUserCareer.candyCost > UserCareer.Instance.Money)
            {
                GetComponent<Button>().interactable = false;
                return true;
            }
            return false;
        }

        private void UpdateBar()
        {
            if (fillBar)
            {
                for (int i = 0; i < fillBar.childCount; i++)
                {
                    // Child i is shown while the count exceeds i: 2 candies show children 0 and 1.
                    bool isOn = BMUserCareer.candyCurrNum > i;
                    fillBar.GetChild(i).gameObject.SetActive(isOn);
                }
            }
        }
    }
}
