/*
 * Candy stock tied to the career count: it starts at candyCurrNum, and each use also lowers that
 * count, never below zero.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class Candies : CreatorLimited
	{
		public override void Awake()
		{
			base.Awake();

			amount = BMUserCareer.candyCurrNum;
			UpdateFillAmount();
		}

		public override void OnUse()
		{
			BMUserCareer.candyCurrNum = Mathf.Max(BMUserCareer.candyCurrNum - 1, 0);
			base.OnUse();
		}
	}
}
