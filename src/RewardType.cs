/*
 * Declares RewardType, the kinds of reward, whose only member is Coins.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public enum RewardType
	{
		Coins
	}
}
