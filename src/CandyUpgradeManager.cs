/*
 * Shows the first candyCurrNum children at startup; with a count of 2, children 0 and 1 are
 * active.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class CandyUpgradeManager : MonoBehaviour 
	{
		private void Awake()
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(i < BMUserCareer.candyCurrNum);
			}
		}
	}
}
