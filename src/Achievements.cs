/*
 * Keeps a static registry of achievements built from the "achievements" XML document, a separate
 * list of completed achievements that callers fill and drain, and two counters that watch the
 * order of AchiGetMoney ids. Load rebuilds the registry from the enabled Achievement nodes under
 * "params", applying each definition and then its saved state. Save, Reset, Init and
 * ResetTranslation pass the call on to every loaded entry. Init also resets the AchiGetMoney
 * counters.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

using GalleNo.FoodTruck;


namespace GalleNo.FoodTruck
{
public class Achievements
{
	/// <summary>
	/// Shared by all callers, in the order the nodes appear in the XML.
	/// </summary>
	private static List<Achievement> achievements = new List<Achievement> ();
	private static List<Achievement> completedAchievements = new List<Achievement> ();

	/// <summary>
	/// The left counter counts down from 4 and expects ids 3, 2, 1, 0. The right counter counts up
	/// from -1 and expects 0, 1, 2, 3.
	/// </summary>
	private static int achiGetMoneyLeft = 4;
	private static int achiGetMoneyRight = -1;

    /// <summary>
    /// Returns the first entry of that type, or null when the type was not loaded because it is
    /// disabled or absent.
    /// </summary>
    public static Achievement GetAchievement(AchievementType type)
    {
        return achievements.Find((Achievement a) => {
            return a != null && a.type.Equals (type); 
        });
    }

	/// <summary>
	/// Returns the registry list itself, so changes made by a caller alter the registry.
	/// </summary>
	public static List<Achievement> GetAchievements ()
	{
		return achievements;
	}

	/// <summary>
	/// There is no duplicate check, so adding the same achievement twice lists it twice.
	/// </summary>
	public static void AddCompletedAchievement (Achievement achi)
	{
		completedAchievements.Add (achi);
	}

	public static List<Achievement> GetCompletedAchievements ()
	{
		return completedAchievements;
	}

	public static bool IsCompletedAchievements ()
	{
		return completedAchievements.Count > 0;
	}

    public static void RemoveCompletedAchievement(Achievement achi)
    {
        completedAchievements.Remove (achi);
    }

	public static void ClearCompletedAchievements ()
	{
		completedAchievements.Clear ();
	}

    public static void Init()
    {
        foreach (Achievement achievement in achievements) {
            achievement.Init ();
        }
        achiGetMoneyLeft = 4;
        achiGetMoneyRight = -1;
    }

    public static void ResetTranslation()
    {
        foreach (Achievement achievement in achievements) {
            if (achievement != null) {
                achievement.ResetTranslation ();
            }
        }
    }

    public static void Load ()
    {
        // Clearing first stops a repeated Load from duplicating entries and drops any progress not
        // yet saved.
        achievements.Clear ();

        XmlDocument doc = QuamelixUtility.GetDocument ("achievements");
		if (doc != null) {
			XmlNode xmlNode = doc.SelectSingleNode ("params");
			XmlNode node;
			int i = 0;
			// The index i advances by reference inside GetNextNodeByName, and the loop ends
			// through the break when no node is left.
			do {
                node = QuamelixUtility.GetNextNodeByName (xmlNode, "Achievement", ref i);
                if (node == null) {
                    break;
                }

				// The type is parsed before the enable check, so even disabled nodes need a valid
				// type name, otherwise Enum.Parse throws.
				AchievementType type = (AchievementType)Enum.Parse (typeof(AchievementType), QuamelixUtility.GetAttributeValueString (node, "type"));
				string enable = QuamelixUtility.GetAttributeValueString (node, "enable");
				// Only these four exact spellings enable a node. "YES" or a missing attribute
				// skips it.
				if(!enable.Equals("yes") && !enable.Equals("Yes") && !enable.Equals("true") && !enable.Equals("True")){
					continue;
				}
				string strPerLevel = QuamelixUtility.GetAttributeValueString (node, "perLevel");
				// The same four spellings mean true, and anything else means false.
				bool perLevel = strPerLevel.Equals("yes") || strPerLevel.Equals("Yes") || strPerLevel.Equals("true") || strPerLevel.Equals("True") ? true : false;

				float targetValue = QuamelixUtility.GetAttributeValue (node, "target");
				string nameId = QuamelixUtility.GetAttributeValueString (node, "nameId");
				string descriptionId = QuamelixUtility.GetAttributeValueString (node,"descriptionId");

				RewardType rewardType = (RewardType)Enum.Parse (typeof(RewardType), QuamelixUtility.GetAttributeValueString (node, "rewardType"));
				float rewardValue = QuamelixUtility.GetAttributeValue (node, "rewardValue");

				Achievement achievement = new Achievement ();
				// Set must come before Load because the saved keys depend on type and perLevel.
				achievement.Set (type, perLevel, targetValue, nameId, descriptionId, rewardType, rewardValue);
				achievement.Load ();
				achievements.Add (achievement);
			}while(node != null);
		} 
	}

	public static void Save ()
	{
		foreach (Achievement achievement in achievements) {
			achievement.Save ();
		}
	}

	public static void Reset ()
	{
		foreach (Achievement achievement in achievements) {
			achievement.Reset ();
		}
	}

	public static void AchiGetMoney (int id)
	{
	 	// Ids must arrive consecutively as 3,2,1,0; any other id restarts the count, a 3 as the
	 	// new first. For example, 3,2,1,0 completes Achi_14, while 3,2,0 starts over.
	 	if ( id == achiGetMoneyLeft - 1 ) {
			achiGetMoneyLeft--;
		} else {
			achiGetMoneyLeft = id == 3 ? 3 : 4;
		}
		if ( achiGetMoneyLeft == 0 ) {
			Achievements.GetAchievement (AchievementType.Achi_14).SetValue (1);
		}

		// Ids 0, 1, 2, 3 in a row complete Achi_15. A break restarts the count, with a 0 counting
		// as the new first id, so 0, 1, 3 resets to -1. Both counters see every id, so the 0 that
		// ends the left sequence also starts the right one.
		if ( id == achiGetMoneyRight + 1 ) {
			achiGetMoneyRight++;
		} else {
			achiGetMoneyRight = id == 0 ? 0 : -1;
		}
		if ( achiGetMoneyRight == 3 ) {
			Achievements.GetAchievement (AchievementType.Achi_15).SetValue (1);
		}
	}
}
}
