/*
 * Shows a customer's remaining patience as a filled UI image whose colour slides from red to green
 * as the value rises.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck {
    public class BMCustomerTimer: MonoBehaviour {
        public Image timeProgress;

        public static Color green = new Color (0.0F, 1.0F, 0.5F, 1.0F);
        public static Color red = new Color (1.0F, 0.0F, 0.0F, 1.0F);
        public static float tipLevel = 0.25F;

        private float timeValue;

        private void Update() {

        }

        public void SetMaxTime(float value) {
        }

        /// <summary>
        /// Clamps the value to 0..1, then sets both the fill amount and a per-channel linear blend
        /// from red to green; at 0.5 the colour is (0.5, 0.5, 0.25, 1).
        /// </summary>
        public void SetValue(float value) {
            timeValue = Mathf.Clamp(value, 0.0F, 1.0F);
            timeProgress.fillAmount = timeValue;

            Color color = timeProgress.color;
            color.r = red.r + (green.r - red.r) * timeValue;
            color.g = red.g + (green.g - red.g) * timeValue;
            color.b = red.b + (green.b - red.b) * timeValue;
            color.a = red.a + (green.a - red.a) * timeValue;
            timeProgress.color = color;
        }
    }
}
