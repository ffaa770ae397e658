/*
 * Drives the decoration upgrade card in the shop: a pool of upgrade icons, a price and upgrade
 * button, and scene previews for each decoration type. A DecorationItem fills the card by calling
 * Reset, SetItem, AddUpgrade for each level and then SelectUpgrade. SelectUpgrade either applies
 * an owned level at once or shows its price and remembers it in selectId. UpgradeAction then buys
 * the level stored in selectId. The static activeButtonSound flag is shared with the upgrade
 * icons, so the first icon selection after a Reset plays no sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GalleNo.FoodTruck
{
	public class DecorationCard : ShopCard
	{
		/// <summary>
		/// Set to false by Reset. DecorationUpgradeIcon plays its click sound only while this is
		/// true and sets it to true after each selection.
		/// </summary>
		public static bool activeButtonSound;

		public Button upgradeButton;
		public Text price;
		public Image coins;

		/// <summary>
		/// Pre-placed icon pool; AddUpgrade activates entries in list order and ResetUpgrades hides
		/// them all again.
		/// </summary>
		public List<DecorationUpgradeIcon> upgrades;

		[Space(30), Header("Preview")]
		public GameObject[] environmentUpgrades;
		public GameObject[] chairsUpgrades;
		public GameObject[] umbrellasUpgrades;
		public GameObject[] fenceUpgrades;
		public GameObject[] plantsUpgrades;

		/// <summary>
		/// The level last passed to SelectUpgrade. UpgradeAction buys this level.
		/// </summary>
		private int selectId;

		public DecorationUpgradeIcon AddUpgrade()
		{
			// If every icon is already active, the last icon is returned and reused. For example,
			// with 3 icons all active, icon 2 is returned again.
			DecorationUpgradeIcon icon = upgrades[upgrades.Count - 1];
			for (int i = 0; i < upgrades.Count; i++)
			{
				if (!upgrades[i].gameObject.activeSelf)
				{
					icon = upgrades[i];
					break;
				}
			}

			icon.gameObject.SetActive(true);

			return icon;
		}

		public void SetPrice(float price)
		{
			coins.enabled = true;
			this.price.enabled = true;
			this.price.text = QuamelixUtility.ToCoins(price);
			upgradeButton.gameObject.SetActive(true);

			// The button stays visible but can only be pressed when the player's money covers the
			// price.
			upgradeButton.interactable = price <= UserCareer.Instance.Money;
		}

		public void HidePrice()
		{
			coins.enabled = false;
			price.enabled = false;
			upgradeButton.interactable = false;
			upgradeButton.gameObject.SetActive(false);
		}

		public void ResetUpgrades()
		{
			foreach (var icon in upgrades)
			{
				icon.Reset();
				icon.gameObject.SetActive(false);
			}
		}

		public void SelectUpgrade(int id)
		{
			// Only exact DecorationItem instances are handled; any other item or a null item
			// leaves the card unchanged.
			if (item == null || item.GetType() != typeof(DecorationItem))
				return;

			DecorationItem decorationItem = (DecorationItem)item;
			BMDecorationParam param = decorationItem.GetParam();
			selectId = id;
			// An owned level is applied right away: the price is hidden, and only the icon at
			// index id among the shown ones keeps its active marker.
			if (param.IsAvailable(id))
			{
				HidePrice();

				for (int i = 0; i < upgrades.Count; i++)
				{
					if (upgrades[i].gameObject.activeSelf)
					{
						upgrades[i].SetActive(i == id);
					}
				}

				param.SetCurrentLevel(id);
				SetPreview(decorationItem.decorationId, id);
			}
			else
			{
				// A level that is not owned is only previewed and priced. The current level stays
				// the same until UpgradeAction buys it.
				SetPrice(param.GetUpgradePrice(id));
				SetPreview(decorationItem.decorationId, id);
			}
		}

		public virtual void UpgradeAction()
		{
			if (item != null && item.GetType() == typeof(DecorationItem))
			{
				((DecorationItem)item).Upgrade(selectId);
			}

			// Runs even when no decoration item is bound, so the tutorial and progress bar are
			// notified on every button press.
			BMTutorialDecoration.UpgradeButton();
			BMDecorationScreen.UpdateProgress();
		}

		private void SetPreview(int type, int level)
		{
			if (type == BMDecorationParam.Wall)
			{
				// The wall preview follows career progress instead of the selected level: 40
				// completed levels gives 40/15 = 2, and 45 or more is capped at 3.
				SetPreviewUpgrade(environmentUpgrades, Mathf.Min(BMUserCareer.GetCompletedLevels() / 15, 3));
			}
			else if (type == BMDecorationParam.Chairs)
			{
				SetPreviewUpgrade(chairsUpgrades, level);
			}
			else if (type == BMDecorationParam.Umbrellas)
			{
				SetPreviewUpgrade(umbrellasUpgrades, level);
			}
			else if (type == BMDecorationParam.Fence)
			{
				SetPreviewUpgrade(fenceUpgrades, level);
			}
			else if (type == BMDecorationParam.Plants)
			{
				SetPreviewUpgrade(plantsUpgrades, level);
			}
		}

		private void SetPreviewUpgrade(GameObject[] previews, int level)
		{
			for (int i = 0; i < previews.Length; i++)
			{
				previews[i].SetActive(i == level);
			}
		}

		public void ResetPreview()
		{
			// Shows the owned level of every decoration type. An index that matches none of the
			// type constants in SetPreview changes nothing.
			for (int i = 0; i < BMUserCareer.decorationUpgrade.Length; i++)
			{
				SetPreview(i, BMUserCareer.decorationUpgrade[i].GetCurrentLevel());
			}
		}

		public override void Reset()
		{
			item = null;
			// Clearing the flag makes the icon selection made while the card is rebuilt silent.
			activeButtonSound = false;
			HidePrice();
			ResetUpgrades();
			ResetPreview();
		}
	}
}
