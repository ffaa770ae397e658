/*
 * Declares two enums for the food truck. StatisticsType lists twelve tracked gameplay counters,
 * such as play time, dishes, customers and star ratings. AchievementType lists the achievement
 * identifiers as they stand.
 */
namespace GalleNo.FoodTruck
{
	public enum StatisticsType
	{
		PlayTime,
		CompletedDishes,
		FailedDishes,
		UsedIngredients,
		ServedCustomers,
		LostCustomers,
		FastService,
		PerfectService,
		LevelOneStar,
		LevelTwoStars,
		LevelThreeStars,
		DonatedGadgets
	}

	public enum AchievementType
	{
		Achi_1,
		Achi_2_1,
		Achi_2_2,
		Achi_2_3,
		Achi_3,
		Achi_4_1,
		Achi_4_2,
		Achi_4_3,
		Achi_5_1,
		Achi_5_2,
		Achi_5_3,
		Achi_6,
		Achi_7_1,
		Achi_7_2,
		Achi_7_3,
		Achi_8,
		Achi_9,
		Achi_10,
		Achi_11,
		Achi_12,
		Achi_13,
		Achi_14,
		Achi_15,
		Achi_16_1,
		Achi_16_2,
		Achi_16_3,
		Achi_17_1,
		Achi_17_2,
		Achi_17_3
	}
}
