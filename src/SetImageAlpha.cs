/*
 * Sets the attached Image to white with the given alpha, where alpha is 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class SetImageAlpha : MonoBehaviour
	{
		public void SetAlpha(float alphaPercentage)
		{
			gameObject.GetComponent<Image>().color = new Color(1, 1, 1, alphaPercentage);
		}
	}
}
