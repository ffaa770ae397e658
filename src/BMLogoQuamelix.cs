/*
 * Hides this logo screen and activates the screen assigned as next.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
    public class BMLogoQuamelix : UIScreen
    {
        public UIScreen nextScreen;

        public void NextScreen()
        {
            HideScreen();
            nextScreen.gameObject.SetActive(true);
        }
    }
}
