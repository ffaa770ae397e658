/*
 * Opens the decoration tab when the menu starts, if the static flag was set before the menu
 * loaded.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class UpgradeMenu : MonoBehaviour
	{
		public Button foodTabBtn;
		public Button decorationTabBtn;

		/// <summary>
		/// Static, so its value survives scene loads. Start clears it after use, so it acts only
		/// once.
		/// </summary>
		static bool runDecorationTabWindow = false;

		public void Start()
		{
			if (runDecorationTabWindow)
				decorationTabBtn.onClick.Invoke();

			runDecorationTabWindow = false;
		}

		public static void ActiveFoodTab()
		{
			runDecorationTabWindow = false;
		}

		public static void ActiveDecorationTab()
		{
			runDecorationTabWindow = true;
		}
	}
}
