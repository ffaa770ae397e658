using UnityEngine;

namespace FoodTruck
{
	/// <summary>
	/// An effect behind the screens that cover the HUD: shown by Enable, hidden by Disable.
	/// </summary>
	public class BackgroundEffect : MonoBehaviour
	{
		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
