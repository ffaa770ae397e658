/*
 * Floating money text. The static Instantiate loads the prefab from Resources, sets its text and
 * colour for the amount, then spawns a copy at the given position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class MoneyChangeEffect : MonoBehaviour {
        public Text changeTxt;

        public Color gainColor;
        public Color loseColor;

        public void SetMoneyValue(float change) {
            // The value is truncated to int and a positive value gets a plus sign, e.g. 12.7 shows
            // "+12 $". Zero shows "0 $" in the lose colour.
            changeTxt.text = string.Format("{0}{1} $", change > 0 ? "+" : "", (int)change);
            changeTxt.color = change > 0 ? gainColor : loseColor;
        }

        public static void Instantiate(float money, Vector3 position) {
            var prefab = Resources.Load<GameObject>("MoneyChangeEffect");

            // Set on the loaded prefab before cloning, so the spawned copy carries this text and
            // colour.
            prefab.GetComponent<MoneyChangeEffect>().SetMoneyValue(money);

            Instantiate(prefab, position, Quaternion.identity);
        }
    }
}
