using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;
using System.Globalization;
namespace GalleNo.FoodTruck {
/// <summary>
/// Holds the player's whole career as static state: level results, equipment and decoration tiers,
/// tutorial flags and tuning values read from XML resources. Call Initialize first to build the
/// arrays, then Load, which reads PlayerPrefs and on a first run falls back to Reset and Save.
/// </summary>
public class BMUserCareer
{
	/// <summary>
	/// Fixed integer ids for the supported languages, numbered 0 to 7.
	/// </summary>
	public static class BMLanguageType
	{
		public const int English = 0;
		public const int German = 1;
		public const int French = 2;
		public const int Italian = 3;
		public const int Spanish = 4;
		public const int Turkish = 5;
		public const int Portuguese = 6;
		public const int Brazilian_Portuguese = 7;
	}

	public static bool	readFromURL							= false;
	public static string URL								= "http://203.0.113.10/GAMES_DATA/FoodTruck/";
    public static bool	music 								= true;
	public static bool	sound 								= true;
	/// <summary>
	/// One-based level number; GetCurrentLevelID turns it into an index into levelInfo.
	/// </summary>
	public static int	currentLevel						= 1;
	public const int	maxLevel							= 60;
	/// <summary>
	/// Upper bound on how many Upgrade child nodes are read per decoration or equipment entry in
	/// the XML.
	/// </summary>
	internal static int	MAX_UPGRADE_NUM						= 5;
	/// <summary>
	/// The array starts as maxLevel null slots; Initialize fills them, and Load, Reset and the XML
	/// loaders dereference them, so Initialize must run first.
	/// </summary>
	public static BMLevelInfo[] levelInfo 					= new BMLevelInfo[maxLevel];
	public static float nonBurnable							= 0;
    public static int candyMaxNum							= 6;
    public static int candyCurrNum							= 0;
    public static float candyBonusTime						= 0;
    public static float candyCost							= 0;
    public static float teaPrepareTime1						= 0;
    public static float teaPrepareTime2						= 0;
    public static float teaPrepareTime3						= 0;
	public static float customerTimerDelay					= 0;
	public static float customerPerfectServiceBonus			= 0;
	public static float customerFastServiceBonus			= 0;
	private static float additionalTime						= 0;
    private static float fulfillOrderTime                   = 0;
    public static float sushiPrepareTime1					= 0;
    public static float sushiPrepareTime2					= 0;
    public static float sushiPrepareTime3					= 0;
    public static float sushiPrepareTime4					= 0;
    public static float sushiPrepareTime5					= 0;
    public static int languageId							= 0;
    public static float totalGameplayTime					= 0;
    public static float Dirt {
        get {
            // The stored dirt runs from 0 to 1, but anything up to 0.5 reads as 0 here. The rest
            // is stretched to fill 0..1, so 0.75 reads as 0.5. The setter does the inverse, so
            // setting 0.5 stores 0.75 and reading back gives 0.5.
            return Mathf.Clamp01((dirt - 0.5f) / 0.5f);
        }
        set {
            dirt = Mathf.Clamp01(0.5f + value / 2.0f);
        }
    }
    /// <summary>
    /// Raw dirt value kept in 0..1 and saved as is under SM_Dirt; AddDirt and the Dirt setter both
    /// clamp it.
    /// </summary>
    private static float	dirt								= 0;
	private static float	defaultWaitingTime					= 0;
	/// <summary>
	/// Sum over all decorations of their full waiting-time bonus, recomputed at the end of
	/// LoadDecorationParams.
	/// </summary>
	private static float	maxWaitingTime						= 0;
	private static float	maxTipAmount						= 0;
	/// <summary>
	/// Waiting-time bonus from the decoration tiers the player has; UpdateWaitingTime rebuilds it
	/// from scratch.
	/// </summary>
	private static float	upgradeWaitingTime					= 0;
	private static float	upgradeTipAmount					= 0;
	private static float	interiorUpgrade						= 0;
	private static float	maxInteriorUpgrade					= 0;
	private static float	equipmentUpgrade					= 0;
	private static float	maxEquipmentUpgrade					= 0;
	/// <summary>
	/// Evaluates to 15 × 60 = 900.
	/// </summary>
	public const float upgradeNagScreenTimeout					= 15f * 60f;
	public static int	firstInit							= 0;
	public static bool	tutorialOvenBuy						= true;
	public static bool	tutorialPlateBuy					= true;
	public static bool	tutorialIngredientBeefBuy			= true;
	public static bool	tutorialIngredientRollBuy			= true;
	public static bool	tutorialIngredientCheeseBuy			= true;
	public static bool	tutorialDecorationBuy				= true;
	public static bool	congratulationScreen				= true;
	public static List<int> newUnlockList					= new List<int>();
	public static BMDecorationParam[] decorationUpgrade		= new BMDecorationParam[BMDecorationParam.eMax];
	public static BMEquipmentParam[] equipment				= new BMEquipmentParam[BMEquipmentParam.eMax];
	
	/// <summary>
	/// Equipment and decoration entries are created only when their slot is null, so existing
	/// objects survive a repeat call, but every levelInfo slot is replaced with a fresh BMLevelInfo
	/// each time.
	/// </summary>
	public static void Initialize()
    {
		UserCareer.Instance.Initialize ();
		for (int i = 0; i < equipment.Length; i++) {
			if (equipment[i] == null)
				equipment[i] = new BMEquipmentParam();
		}

		for (int i = 0; i < decorationUpgrade.Length; i++) {
			if (decorationUpgrade[i] == null)
				decorationUpgrade[i] = new BMDecorationParam();
		}

		for (int i = 0; i < levelInfo.Length; i++) {
			levelInfo[i] = new BMLevelInfo();
		}
	}

	/// <summary>
	/// Needs Initialize to have filled the arrays, because every slot is dereferenced while the
	/// saved values are applied.
	/// </summary>
	public static void Load()
    {
        SoundsManager.Load ();
		Tutorial.Load ();
		Achievements.Load ();
		StatisticsManager.Load ();
		UserCareer.Instance.Load ();

		currentLevel = PlayerPrefs.GetInt("SM_CurrentLevel", 1);
		// With no saved key this yields -1, unlike the other values, which default to 0 or 1.
		languageId = PlayerPrefs.GetInt("LanguageId", -1);
        candyCurrNum = PlayerPrefs.GetInt("SM_CandyCurrentNumber", 0);
		for (int i = 0; i < levelInfo.Length; i++) {
			// Level keys use one-based numbers (SM_Level_1_… for index 0), while decoration and
			// equipment keys below use zero-based indices.
			levelInfo[i].available = PlayerPrefs.GetInt("SM_AvailableLevel_" + (i + 1), 0) > 0 ? true : false;
			levelInfo[i].userStars = PlayerPrefs.GetInt("SM_Level_" + (i + 1) + "_stars", 0);
			levelInfo[i].userMoney = PlayerPrefs.GetInt("SM_Level_" + (i + 1) + "_money", 0);
			levelInfo[i].userTip = PlayerPrefs.GetInt("SM_Level_" + (i + 1) + "_tip", 0);
			levelInfo[i].lostCustomers = PlayerPrefs.GetInt("SM_Level_" + (i + 1) + "_lostCustomers", 0);
		}
		
		for (int i = 0; i < decorationUpgrade.Length; i++) {
			// A missing key gives -1, the same value CheckUnlockEquipment reads as an item the
			// player does not own yet.
			decorationUpgrade[i].SetCurrentLevel(PlayerPrefs.GetInt("SM_DecorationCurrentLevel_" + i, -1));
			for (int j = 0; j < decorationUpgrade[i].Count(); j++) {
				if (PlayerPrefs.GetInt("SM_DecorationAvailable_" + i + "_" + j, 0) > 0)
					decorationUpgrade[i].Unlock(j);
			}
		}
		
		for (int i = 0; i < equipment.Length; i++) {
			equipment[i].SetCurrentLevel(PlayerPrefs.GetInt("SM_EquipmentCurrentLevel_" + i, -1));
			for (int j = 0; j < equipment[i].Count(); j++) {
				if (PlayerPrefs.GetInt("SM_EquipmentAvailable_" + i + "_" + j, 0) > 0)
					equipment[i].Unlock(j);
			}
		}

		int newUnlockCount = PlayerPrefs.GetInt("SM_NewEquipmentSize", 0);
		newUnlockList.Clear();
		for (int i = 0; i < newUnlockCount; i++) {
			// The saved list is rebuilt in its stored order; keys run from SM_NewEquipment_1 up to
			// the saved size.
			newUnlockList.Add(PlayerPrefs.GetInt("SM_NewEquipment_" + (i + 1), -1));
		}

		// Defaults to 1 when the key is absent, so a device with no saved data goes through the
		// reset branch below.
		firstInit						= PlayerPrefs.GetInt("SM_FirstInit", 1);

		tutorialOvenBuy					= PlayerPrefs.GetInt("SM_TutorialOvenBuy", 1) == 1 ? true : false;
		tutorialPlateBuy				= PlayerPrefs.GetInt("SM_TutorialPlateBuy", 1) == 1 ? true : false;
		tutorialIngredientBeefBuy		= PlayerPrefs.GetInt("SM_TutorialIngredientBeefBuy", 1) == 1 ? true : false;
		tutorialIngredientRollBuy		= PlayerPrefs.GetInt("SM_TutorialIngredientRollBuy", 1) == 1 ? true : false;
		tutorialIngredientCheeseBuy		= PlayerPrefs.GetInt("SM_TutorialIngredientCheeseBuy", 1) == 1 ? true : false;
		tutorialDecorationBuy			= PlayerPrefs.GetInt("SM_TutorialDecorationBuy", 1) == 1 ? true : false;

		congratulationScreen			= PlayerPrefs.GetInt("SM_CongratulationScreen", 1) == 1 ? true : false;
		
		totalGameplayTime				= PlayerPrefs.GetFloat ("SM_TotalGameplayTime", 0);

		dirt							= PlayerPrefs.GetFloat ("SM_Dirt", 0.0f);
		
		// On a first run the values just loaded are thrown away: Reset rebuilds the defaults and
		// reloads the XML, and Save writes SM_FirstInit = 0 so later launches skip this branch.
		if (firstInit == 1) {
			Debug.Log("SM_FirstInit");
			firstInit = 0;
			Reset();
			Save();
		}
		// Runs last so dish locks reflect the final star counts, whether they came from
		// PlayerPrefs or from Reset.
		UpdateDishesLock();
	}

	/// <summary>
	/// Returns the index just after the last level with stars, scanning only indices 0 to 58.
	/// Example: stars on indices 0 to 4 give 5; no stars anywhere give 0.
	/// </summary>
	public static int GetHighestLevelID()
    {
		int id = 0;
		for (int i = 1; i < levelInfo.Length; i++) {
			if (levelInfo[i - 1].userStars > 0)
				id = i;
		}
		return id;
	}

	/// <summary>
	/// Counts levels with at least one star, whether or not they come one after another.
	/// </summary>
	public static int GetCompletedLevels()
    {
		int count = 0;
		for (int i = 0; i < levelInfo.Length; i++) {
			if (levelInfo[i].userStars > 0)
				count++;
		}
		return count;
	}

	/// <summary>
	/// Every level from the highest reached index onward locks its unlockDish, and every earlier
	/// level unlocks its dish. Example: id 5 unlocks the dishes of indices 0 to 4 and locks those
	/// of 5 to 59; unlockDish 0 means the level has no dish.
	/// </summary>
	public static void UpdateDishesLock()
    {
		int id = GetHighestLevelID ();
		BMFoodContainer[] dishes = BMMenuCard.GetInstance ().dishes;
		for (int i = id; i < levelInfo.Length; i++)
        {
			if (levelInfo[i].unlockDish != 0)
            {
				IEnumerable<BMFoodContainer> dishesCollection = dishes.Where(x => x.id == levelInfo[i].unlockDish);
				// Only the first dish with a matching id is changed; when no dish matches, nothing
				// happens.
				if (dishesCollection.Count() > 0)
					dishesCollection.First().isUnlocked = false;
			}
		}
		for (int i = 0; i < id; i++)
        {
			if (i < levelInfo.Length)
            {
				if (levelInfo[i].unlockDish != 0)
                {
					IEnumerable<BMFoodContainer> dishesCollection = dishes.Where(x => x.id == levelInfo[i].unlockDish);
					if (dishesCollection.Count() > 0)
						dishesCollection.First().isUnlocked = true;
				}
			}
		}
	}

	public static void Save()
    {
        // Written first so that the next Load does not take the first-run reset path.
        PlayerPrefs.SetInt("SM_FirstInit", 0);

		Tutorial.Save ();
		Achievements.Save ();
		StatisticsManager.Save ();
        SoundsManager.Save ();
		UserCareer.Instance.Save ();
		PlayerPrefs.SetInt("SM_CurrentLevel", currentLevel);
        PlayerPrefs.SetInt("SM_CandyCurrentNumber", candyCurrNum);
        PlayerPrefs.SetInt("LanguageId", languageId);
		for (int i = 0; i < levelInfo.Length; i++) {
			PlayerPrefs.SetInt("SM_AvailableLevel_" + (i + 1), levelInfo[i].available ? 1 : 0);
			PlayerPrefs.SetInt("SM_Level_" + (i + 1) + "_stars", levelInfo[i].userStars);
			PlayerPrefs.SetInt("SM_Level_" + (i + 1) + "_money", levelInfo[i].userMoney);
			PlayerPrefs.SetInt("SM_Level_" + (i + 1) + "_tip", levelInfo[i].userTip);
			PlayerPrefs.SetInt("SM_Level_" + (i + 1) + "_lostCustomers", levelInfo[i].lostCustomers);
		}
		
		for (int i = 0; i < decorationUpgrade.Length; i++) {
			PlayerPrefs.SetInt("SM_DecorationCurrentLevel_" + i, decorationUpgrade[i].GetCurrentLevel());
			for (int j = 0; j < decorationUpgrade[i].Count(); j++) {
				PlayerPrefs.SetInt("SM_DecorationAvailable_" + i + "_" + j, decorationUpgrade[i].IsAvailable(j) ? 1 : 0);
			}
		}
		
		for (int i = 0; i < equipment.Length; i++) {
			PlayerPrefs.SetInt("SM_EquipmentCurrentLevel_" + i, equipment[i].GetCurrentLevel());
			for (int j = 0; j < equipment[i].Count(); j++) {
				PlayerPrefs.SetInt("SM_EquipmentAvailable_" + i + "_" + j, equipment[i].IsAvailable(j) ? 1 : 0);
			}
		}

		PlayerPrefs.SetInt("SM_NewEquipmentSize", newUnlockList.Count);
		// The count is saved beforehand under SM_NewEquipmentSize so that Load knows how many
		// one-based entries to read back.
		for (int i = 0, count = newUnlockList.Count; i < count; i++) {
			PlayerPrefs.SetInt("SM_NewEquipment_" + (i + 1), newUnlockList[i]);
		}

		PlayerPrefs.SetInt("SM_TutorialOvenBuy", tutorialOvenBuy ? 1 : 0);
		PlayerPrefs.SetInt("SM_TutorialPlateBuy", tutorialPlateBuy ? 1 : 0);
		PlayerPrefs.SetInt("SM_TutorialIngredientBeefBuy", tutorialIngredientBeefBuy ? 1 : 0);
		PlayerPrefs.SetInt("SM_TutorialIngredientRollBuy", tutorialIngredientRollBuy ? 1 : 0);
		PlayerPrefs.SetInt("SM_TutorialIngredientCheeseBuy", tutorialIngredientCheeseBuy ? 1 : 0);
		PlayerPrefs.SetInt("SM_TutorialDecorationBuy", tutorialDecorationBuy ? 1 : 0);

		PlayerPrefs.SetInt("SM_CongratulationScreen", congratulationScreen ? 1 : 0);

		PlayerPrefs.SetFloat ("SM_TotalGameplayTime", totalGameplayTime);

		PlayerPrefs.SetFloat ("SM_Dirt", dirt);
	}

	public static void Reset()
    {
		// Rebuilds the default state in memory only; nothing is written until Save is called, as
		// Load does after its first-run Reset.
		UserCareer.Instance.Reset ();

		currentLevel = 1;

		tutorialOvenBuy					= true;
		tutorialPlateBuy				= true;
		tutorialIngredientBeefBuy		= true;
		tutorialIngredientRollBuy		= true;
		tutorialIngredientCheeseBuy		= true;
		tutorialDecorationBuy			= true;

		congratulationScreen			= true;

        candyCurrNum = 0;
		for (int i = 0; i < levelInfo.Length; i++) {
			levelInfo[i].Reset();
		}
		// After the per-level reset, only the first level is made playable again.
		levelInfo[0].available = true;
		
		for (int i = 0; i < equipment.Length; i++) {
			equipment[i].Reset();
		}
		
		for (int i = 0; i < decorationUpgrade.Length; i++) {
			decorationUpgrade[i].Reset();
		}

		totalGameplayTime = 0;
		
		Tutorial.ResetTutorials ();

		// The XML is loaded after availability is reset, because LoadEquipmentParams ends with
		// CheckUnlockEquipment, which reads levelInfo[].available.
		LoadXMLFile();
		Init();
	}
	
	/// <summary>
	/// Grants starting items: equipment whose unlock level is already reached, plus tier 0 of every
	/// decoration, made current. Then the equipment and interior progress counters are recomputed
	/// from the new state.
	/// </summary>
	public static void Init()
    {
		CheckUnlockEquipment();
		
		for (int i = 0; i < decorationUpgrade.Length; i++) {
			decorationUpgrade[i].Unlock(0);
			decorationUpgrade[i].SetCurrentLevel(0);
		}
		
		UpdateEquipmentUpgrade();
		UpdateInteriorUpgrade();
	}

	public static int GetCurrentLevelID()
    {
		return currentLevel - 1;
	}

	/// <summary>
	/// A positive value adds dirt and a negative one removes it; the result is clamped to 0..1.
	/// </summary>
	public static void AddDirt(float value) {
		dirt = Mathf.Clamp01 (dirt + value);
	}

	/// <summary>
	/// Finds the last available level index and adds one to get its one-based number, then unlocks
	/// tier 0 of any equipment whose unlock level is at or below it and that the player does not
	/// own (current level below 0). Example: levels 1 to 3 available give lockLvlID 3, so unlock
	/// levels 1 to 3 qualify.
	/// </summary>
	public static void CheckUnlockEquipment()
    {
		int lockLvlID = 0;
		
		for (int i = 0; i < levelInfo.Length; i++) {
			if (levelInfo[i].available)
				lockLvlID = i;
		}
		
		lockLvlID++;
		
		for (int i = 0; i < equipment.Length; i++) {		
			if (lockLvlID >= equipment[i].GetUnlockLevel() && equipment[i].GetCurrentLevel() < 0)
				equipment[i].Unlock(0);
		}
	}

	/// <summary>
	/// Takes a zero-based level index, converts it to the one-based number, and fills newUnlockList
	/// with the equipment indices whose unlock level equals it exactly. Any earlier list content is
	/// dropped first.
	/// </summary>
	public static void FindNewUnlockForLevel(int levelID)
    {
		ResetNewUnlockList ();
		levelID++;
		for (int i = 0; i < equipment.Length; i++) {
			if (levelID == equipment[i].GetUnlockLevel())
				newUnlockList.Add(i);
		}
	}

	public static void ResetNewUnlockList()
    {
		newUnlockList.Clear();
	}

	#region XML filesLoading

	/// <summary>
	/// The order matters: LoadParams and LoadLevelParams supply difficulty and other values, and
	/// LoadLevelOrder runs last, using difficulty and printing maxTipAmount, which
	/// LoadDecorationParams computes.
	/// </summary>
	public static void LoadXMLFile()
    {
		LoadParams ("sm_params");
		LoadLevelParams ("sm_level_params");
		LoadDecorationParams ("sm_decoration_params");
		LoadEquipmentParams ("sm_equipment_params");
		LoadLevelOrder ("sm_level_orders");
	}

	private static void LoadDecorationParams(string filename)
    {
		XmlDocument doc = GetDocument (filename);
		if (doc != null)
        {
			XmlNode nodeParams = doc.SelectSingleNode("params");
			{
                for (int i = 0; i < decorationUpgrade.Length; i++)
                {
					// The decoration array can be longer than the name table, and slots with no
					// XML name keep their defaults.
					if (i < BMDecorationParam.nameXML.Length)
                    {
						XmlNode node = GetNodeByName(nodeParams, BMDecorationParam.nameXML[i]);
						if (node != null)
                        {
							int j = 0;
							// j carries the child position between calls, so each pass returns the
							// next Upgrade sibling. Tier e is filled only when such a node exists,
							// and missing attributes read as 0.
							for (int e = 0; e < MAX_UPGRADE_NUM; e++)
                            {
								XmlNode upgradeNode = GetNextNodeByName(node, "Upgrade", ref j);
								if (upgradeNode != null) {
									float time = GetAttributeValue(upgradeNode, "waitingTime");
									float tipAmount = GetAttributeValue(upgradeNode, "tipAmount");
									float cost = GetAttributeValue(upgradeNode, "upgradePrice");
									decorationUpgrade[i].Init(e, time, tipAmount);
									decorationUpgrade[i].SetUpgradePrice(e, cost);
								}
							}
						}
					}
				}
			}
		}
		// Recomputed after every load, even when the document gave no nodes, so the maximums
		// always match the current decoration data.
		maxWaitingTime = 0;
		maxTipAmount = 0;
		foreach (var it in decorationUpgrade)
        {
			maxWaitingTime += it.GetAllWaitingTime ();
			maxTipAmount += it.GetAllTipAmount ();
		}
	}

	private static void LoadEquipmentParams(string filename)
    {
		XmlDocument doc = GetDocument (filename);
		if (doc != null) {
			XmlNode nodeParams = doc.SelectSingleNode("params");
			{
                for (int i = 0; i < equipment.Length; i++)
                {
					if (i < BMEquipmentParam.nameXML.Length)
                    {
						XmlNode node = GetNodeByName(nodeParams, BMEquipmentParam.nameXML[i]);
						if (node != null)
                        {
							int unlockLevel = (int)GetAttributeValue(node, "unlockLevel");
							equipment[i].SetUnlockLevel(unlockLevel);
							int k = 0;
							for (int j = 0; j < MAX_UPGRADE_NUM; j++) {
								XmlNode upgradeNode = GetNextNodeByName(node, "Upgrade", ref k);
								if (upgradeNode != null) {
									// Ends up as the number of Upgrade nodes found, capped at
									// MAX_UPGRADE_NUM. Example: three Upgrade children give 3.
									equipment[i].maxUnlockLevel = j + 1;
									float value = GetAttributeValue(upgradeNode, "upgradePrice");
									equipment[i].SetUpgradePrice(j, value);
									value = GetAttributeValue(upgradeNode, "price");
									equipment[i].SetPrice(j, value);
									value = GetAttributeValue(upgradeNode, "portions");
									equipment[i].SetPortions(j, value);
									value = GetAttributeValue(upgradeNode, "prepareTime");
									equipment[i].SetPrepareTime(j, value);
								}
							}
						}
					}
				}
			}
		} else
			Debug.Log("ERROR XML: " + filename);
		// Runs even when the file failed to load, granting any starter equipment whose unlock
		// level is already reached.
		CheckUnlockEquipment ();
	}

	private static void LoadLevelParams(string filename)
    {
		XmlDocument doc = GetDocument (filename);
		if (doc != null) {
			XmlNode nodeParams = doc.SelectSingleNode("params");
			{
				for (int i = 0; i < levelInfo.Length; i++) {
					// Level nodes are matched by the name Level_ plus the one-based number; levels
					// with no node keep their current values.
					XmlNode node = GetNodeByName(nodeParams, "Level_" + (i + 1));
					if (node != null) {
						levelInfo[i].difficulty			= GetAttributeValue(node, "difficulty");
						levelInfo[i].time				= GetAttributeValue(node, "levelTime");
						levelInfo[i].customerDelay		= GetAttributeValue(node, "customerDelay");
						// The tip value is forced into 0..1, so 1,4 in the XML becomes 1.
						levelInfo[i].tipValue			= Mathf.Clamp(GetAttributeValue(node, "tipValue"), 0.0f, 1.0f);
						// The value is truncated to an integer dish id that UpdateDishesLock
						// matches; 0 means no dish.
						levelInfo[i].unlockDish			= (int) GetAttributeValue(node, "unlockDish");
					}
				}
			}
		} else
			Debug.Log("ERROR XML: " + filename);
	}

	private static void LoadParams(string filename)
    {
		XmlDocument doc = GetDocument (filename);
		if (doc != null) {
			XmlNode nodeParams = doc.SelectSingleNode("params");
			XmlNode node = GetNodeByName(nodeParams, "Customer");
			if (node != null) {
				defaultWaitingTime				= GetAttributeValue(node, "deafaultWaitingTime");
				additionalTime					= GetAttributeValue(node, "additionalTime");
                fulfillOrderTime                = GetAttributeValue(node, "fulfillOrderTime");
				customerFastServiceBonus	= GetAttributeValue(node, "fastServiceBonus");
				customerPerfectServiceBonus = GetAttributeValue(node, "perfectServiceBonus");
				customerTimerDelay				= GetAttributeValue(node, "timerDelay");
			}
			node = GetNodeByName (nodeParams, "Tea");
			if (node != null) {
				teaPrepareTime1 = GetAttributeValue(node, "prepareTime1");
				teaPrepareTime2 = GetAttributeValue(node, "prepareTime2");
				teaPrepareTime3 = GetAttributeValue(node, "prepareTime3");
			}
			node = GetNodeByName (nodeParams, "SushiRoller");
			if (node != null) {
				sushiPrepareTime1 = GetAttributeValue(node, "prepareTime1");
				sushiPrepareTime2 = GetAttributeValue(node, "prepareTime2");
				sushiPrepareTime3 = GetAttributeValue(node, "prepareTime3");
				sushiPrepareTime4 = GetAttributeValue(node, "prepareTime4");
				sushiPrepareTime5 = GetAttributeValue(node, "prepareTime5");
			}
			node = GetNodeByName (nodeParams, "Candy");
			if (node != null) {
				candyBonusTime = GetAttributeValue(node, "bonusTime");
				candyCost = GetAttributeValue(node, "cost");
			}
		} else
			Debug.Log("ERROR XML: " + filename);
	}

	private static void LoadLevelOrder(string filename)
    {
		XmlDocument doc = GetDocument (filename);
		if (doc != null) {
			XmlNode nodeParams = doc.SelectSingleNode("params");
			BMMenuCard menu = BMMenuCard.GetInstance ();
			BMFoodContainer[] dishes = menu.dishes;

			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("LevelInfo:   T - czas   C - klienci   D - dania   I - skladniki   M - ruchy   P - cena bazowa   P1 - cena 1   P2 - cena 2   P3 - cena 3   P4 - cena 4");
			for (int i = 0; i < levelInfo.Length; i++) {
				XmlNode node = GetNodeByName(nodeParams, "Level_" + (i + 1));
				if (node != null) {
					bool done = false;
					int nodeIndex = 0;
					// Walks every Customer child of the level node in order, appending one
					// three-dish order per customer; the loop ends when GetNextNodeByName finds no
					// further Customer sibling.
					while (!done) {
						XmlNode customerNode = GetNextNodeByName(node, "Customer", ref nodeIndex);
						if (customerNode != null) {
							float order_1 = GetAttributeValue(customerNode, "order_1");
							float order_2 = GetAttributeValue(customerNode, "order_2");
							float order_3 = GetAttributeValue(customerNode, "order_3");
							levelInfo[i].AddCustomerOrder((int)order_1, (int)order_2, (int)order_3);
						}
						else
							done = true;
					}

					float price = 0.0f;
					float price1 = 0.0f;
					float price2 = 0.0f;
					float price3 = 0.0f;
					float price4 = 0.0f;
					List<BMLevelInfo.COrder> orderList = levelInfo[i].orderList;
					for (int k = 0; k < orderList.Count; k++) {
						for (int l = 0; l < orderList[k].order.Length; l++) {
							// Sums each dish's price at price levels 0 to 4 over all orders; only
							// the level 0 total feeds game data, and the others are only logged.
							price += menu.GetPrice(orderList[k].order [l], 0);
							price1 += menu.GetPrice(orderList[k].order [l], 1);
							price2 += menu.GetPrice(orderList[k].order [l], 2);
							price3 += menu.GetPrice(orderList[k].order [l], 3);
							price4 += menu.GetPrice(orderList[k].order [l], 4);
						}
					}
					
					// The first-star threshold is the base order value times difficulty,
					// truncated. Example: price 200 and difficulty 1.5 give 300.
					levelInfo[i].SetScoreForFirstStar((int)(price * levelInfo[i].difficulty));
					int clientsNum = levelInfo[i].orderList.Count;
					int dishCount = 0;
					int ingrCount = 0;
					int moveCount = 0;
					
					for (int k = 0; k < clientsNum; k++) {
						for (int j = 0; j < 3; j++) {
							// Reads exactly three dishes per order, indices 0 to 2, matching the
							// three order_ attributes read above.
							int ingredientsNum = BMMenuCard.GetInstance().GetIngredientsNum(levelInfo[i].orderList[k].order [j]);
							ingrCount += ingredientsNum;
							// A dish with more than one ingredient counts two extra moves.
							// Example: 3 ingredients add 5 moves, 1 ingredient adds 1, and 0 (an
							// empty slot) adds none.
							if (ingredientsNum > 1) {
								moveCount += (ingredientsNum + 2);
							} else {
								moveCount += ingredientsNum;
							}

							if (levelInfo[i].orderList[k].order[j] != 0) {
								dishCount++;
							}
						}
					}

					int scoreOne = 0;
					int scoreThree = 0;
					// Running totals of the one-star and three-star thresholds of all earlier
					// levels, for the log only.
					for (int j = 0; j < i; j++) {
						scoreOne += levelInfo[j].starsScore[0];
						scoreThree += levelInfo[j].starsScore[2];
					}
					Debug.Log("LevelInfo: " + (i + 1) + "    Total previous levels for 1 star: " + scoreOne + " | for 3 star: " + scoreThree);
					Debug.Log("LevelInfo: " + (i + 1) + "   T: " + (int)levelInfo[i].time + "   C: " + clientsNum + "   D: " + dishCount + "   I: " + ingrCount + "   M: " + moveCount + "   P: " + price + "   P1: " + price1 + "   P2: " + price2 + "   P3: " + price3 + "   P4: " + price4);

					// Shows how far the two-star threshold sits from the midpoint of the one- and
					// three-star thresholds, as a percentage of half the span. Example: 100, 160
					// and 200 give midpoint 150, half span 50 and (160 − 150) × 100 / 50 = 20%.
					float middleStarPerfect = (levelInfo[i].starsScore[0] + (float)levelInfo[i].starsScore[2]) / 2.0f;
					float halfSpan = (float)levelInfo[i].starsScore[2] - middleStarPerfect;
					int middleStarPctDiff = (int)(((float)levelInfo[i].starsScore[1] - middleStarPerfect) * 100.0f / halfSpan);
					Debug.Log("LevelInfo: " + (i + 1) + " Stars: " + levelInfo[i].starsScore[0] + " " + levelInfo[i].starsScore[1] + " " + levelInfo[i].starsScore[2] + "  Dif:" + levelInfo[i].difficulty + " MiddleStarPerfect: " + middleStarPerfect + " MiddleStarPctDiff: " + middleStarPctDiff + "%");
				}
			}

			Debug.Log("LevelInfo:   FoodPrefab Prices: I - indeks   O: - order id   N - nazwa   C - ilosc skladnikow   P - cena bazowa");
			for (int i = 0; i < dishes.Length; i++) {
				BMFoodContainer foodCont = dishes[i];
				Debug.Log(string.Format("LevelInfo:   I: {0}   O: {1}  C: {2}   P: {3}", new object[]{i, foodCont.id, foodCont.GetIngredients().Count, foodCont.GetPrice(0)}));
			}

			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("\n");
			Debug.Log("\n");

			Debug.Log("LevelInfo:   Max Tip Amount: " + maxTipAmount);
			Debug.Log("\n");
		} else
			Debug.Log("ERROR XML: " + filename);
		
		Debug.Log("\n");
		Debug.Log("\n");
		Debug.Log("\n");
	}
	#endregion

	#region Work with upgrades

	/// <summary>
	/// Must be called after decoration tiers change; GetWaitingTime reads the cached sum and does
	/// not recompute it.
	/// </summary>
	public static void UpdateWaitingTime()
    {
		upgradeWaitingTime = 0;
		foreach (var it in decorationUpgrade) {
			upgradeWaitingTime += it.GetAvailableWaitingTime ();
		}
	}
	
	public static void UpdateTipAmount()
    {
		upgradeTipAmount = 0;
		foreach (var it in decorationUpgrade) {
			upgradeTipAmount += it.GetAvailableTipAmount ();
		}
	}
	
	/// <summary>
	/// Counts decoration tiers 1 to 3 that are available. Tier 0 is skipped because Init unlocks it
	/// for every decoration, and the count is compared with a fixed maximum of 12.
	/// </summary>
	public static void UpdateInteriorUpgrade()
    {
		maxInteriorUpgrade = 12;
		interiorUpgrade = 0;
		foreach (var it in decorationUpgrade) {
			for (int i = 1; i < 4; i++) {
				interiorUpgrade += it.IsAvailable(i) ? 1 : 0;
			}
		}
	}
	
	/// <summary>
	/// Adds up the current level of 14 listed equipment kinds; Mathf.Max turns an unowned item (-1)
	/// into 0 so it adds nothing. The total is set against a fixed maximum of 29.
	/// </summary>
	public static void UpdateEquipmentUpgrade()
    {
		maxEquipmentUpgrade = 29;
		equipmentUpgrade = 0;
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.JuiceDispenser].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Fryer].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Plates].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Ketchup].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Mustard].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.FryingPan].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.FryingPanCorndog].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Warmer].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.CorndogCake].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Dessert].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Bread].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.SausageFridge].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.CorndogFridge].GetCurrentLevel ());
		equipmentUpgrade += Mathf.Max (0, equipment [BMEquipmentParam.Salad].GetCurrentLevel ());
	}
	
	public static float GetEquipmentProgress()
    {
		// Both fields are floats, so this is a true fraction. Example: 14.5 upgrades out of 29
		// give 0.5.
		return equipmentUpgrade / maxEquipmentUpgrade;
	}
	
	public static float GetInteriorProgress()
    {
		return interiorUpgrade / maxInteriorUpgrade;
	}
	
	public static float GetWaitingTime()
    {
		// Combines the base waiting time from sm_params with the decoration bonus cached by
		// UpdateWaitingTime.
		return defaultWaitingTime + upgradeWaitingTime;
	}
	
	public static float GetUpgradeWaitingTime()
    {
		return upgradeWaitingTime;
	}

	public static float GetMaxWaitingTime()
    {
		return maxWaitingTime;
	}
	
	public static float GetTipAmount()
    {
		return upgradeTipAmount;
	}
	
	public static float GetMaxTipAmount()
    {
		return maxTipAmount;
	}
	
	public static float GetAdditionalTime()
    {
		return additionalTime;
	}
	
	public static float GetFulfillOrderTime()
    {
		return fulfillOrderTime;
	}
	#endregion

	#region Additional methods

	/// <summary>
	/// Loads a TextAsset from Resources and parses its text. Any exception, such as a missing asset
	/// or bad XML, is caught and logged, and the XmlDocument is returned anyway, possibly with no
	/// content.
	/// </summary>
	public static XmlDocument GetDocument(string filename)
    {
		XmlDocument doc = new XmlDocument();
		try {
			doc.LoadXml((Resources.Load(filename) as TextAsset).text);
		} catch (System.Exception ex) {
			Debug.Log(ex.Message);
		}
		return doc;
	}
	/// <summary>
	/// Scans direct children only and returns the first exact, case-sensitive name match, or null
	/// when none matches.
	/// </summary>
	private static XmlNode GetNodeByName(XmlNode node, string name)
    {
		int count = node.ChildNodes.Count;
		for (int i = 0; i < count; i++) {
			if (node.ChildNodes[i].Name.Equals(name))
				return node.ChildNodes[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// index is both where the scan starts and, on return, the position just after the match.
	/// Repeated calls walk through same-named siblings in turn. Example: with children A, Upgrade,
	/// Upgrade, calls starting at 0 return the child at 1, then the one at 2, then null.
	/// </summary>
	public static XmlNode GetNextNodeByName(XmlNode node, string name, ref int index)
    {
		int count = node.ChildNodes.Count;
		for (int i = index; i < count; i++) {
			index++;
			if (node.ChildNodes[i].Name.Equals(name))
				return node.ChildNodes[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// A missing attribute yields 0, which is why absent XML values fall back to zero. Numbers are
	/// parsed with German number formatting, where the comma is the decimal separator, so "1,5"
	/// reads as 1.5. A value that cannot be parsed throws FormatException, which is not caught
	/// here.
	/// </summary>
	public static float GetAttributeValue(XmlNode node, string name)
    {
		int count = node.Attributes.Count;
		for (int i = 0; i < count; i++) {
			if (node.Attributes[i].Name.Equals(name))
            {
				return float.Parse(node.Attributes[i].Value, CultureInfo.GetCultureInfo("de-DE").NumberFormat);
			}
		}
		return 0;
	}
	#endregion
}
}
