/*
 * Shop list entry for one piece of kitchen equipment, tied to the shared KitchenCard. UpdateItem
 * refreshes the title, the level fill bar and the new-unlock marker, then fills the card. ShowCard
 * lists the upgrade price and the stat rows whose values change at the next level. Upgrade charges
 * for the next level, unlocks it and refreshes the item. The equipment data is the shared entry in
 * BMUserCareer.equipment, chosen by equipmentId.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class KitchenItem : ShopScrollItem
	{
		public KitchenCard card;

		public Text title;
		public Animator upgrade3Anim;
		public Animator upgrade4Anim;
		public int equipmentId;
		public GameObject newIndicator;
		public Sprite[] icons;

		protected BMEquipmentParam param;

		public override void Awake()
		{
			base.Awake();

			equipmentId = Mathf.Clamp(equipmentId, 0, BMEquipmentParam.eMax - 1);
			param = BMUserCareer.equipment[equipmentId];
			UpdateItem();
			// UpdateItem has already filled the card, so HideCard clears it again and the screen
			// starts with no item shown.
			HideCard();
		}

		public override void OnToggleChanged(bool value)
		{
			base.OnToggleChanged(value);

			if (value)
			{
				if (BMEquipmentScreen.activeButtonSound)
				{
					SoundsManager.PlaySound(SoundsName.menu1);
				}
				BMEquipmentScreen.activeButtonSound = true;
				ShowCard();
				return;
			}

			HideCard();
		}

		public virtual void ShowCard()
		{
			if (toggle.targetGraphic != null)
				toggle.targetGraphic.enabled = false;
			if (card == null)
				return;

			card.Reset();
			card.SetItem(this);

			int currLevel = param.GetCurrentLevel();

			// A negative level means the equipment is not owned yet, so the card stays empty after
			// Reset.
			if (currLevel < 0)
				return;

			if (icons != null && icons.Length != 0)
			{
				card.SetIcon(icons[Mathf.Clamp(currLevel, 0, icons.Length - 1)]);
			}

			// The last level is maxUnlockLevel - 1. With maxUnlockLevel 4, level 3 is the maximum
			// and no price is shown.
			bool isMaxLevel = currLevel >= (param.maxUnlockLevel - 1);

			if (!isMaxLevel)
			{
				card.SetPrice(param.GetUpgradePrice(currLevel + 1));
			}

			// At the maximum level, a row appears only for a nonzero stat and shows no change.
			// Below the maximum, a row appears only when the next level changes the stat.
			if (param.GetPortions() != 0 && isMaxLevel || param.GetPortions() != param.GetPortions(currLevel + 1) && !isMaxLevel)
			{
				float difference = !isMaxLevel ? (param.GetPortions(currLevel + 1) - param.GetPortions()) : 0;
				// Builds the change label: a difference of 1 becomes "+1", -0.5 becomes "-0.5" and
				// 0 becomes empty.
				string differenceText = difference > 0 ? "+" + difference : difference < 0 ? "" + difference : "";
				card.AddParam().SetParam(BMLanguagePack.GetTranslatedString("TID_PORTIONS"), param.GetPortions() + "", differenceText, difference > 0);
			}

			if (param.GetPrice() != 0 && isMaxLevel || param.GetPrice() != param.GetPrice(currLevel + 1) && !isMaxLevel)
			{
				float difference = !isMaxLevel ? (param.GetPrice(currLevel + 1) - param.GetPrice()) : 0;
				string differenceText = difference > 0 ? "+" + difference : difference < 0 ? "" + difference : "";
				card.AddParam().SetParam(BMLanguagePack.GetTranslatedString("TID_PRICE"), param.GetPrice() + "", differenceText, difference > 0);
			}

			if (param.GetPrepareTime() != 0 && isMaxLevel || param.GetPrepareTime() != param.GetPrepareTime(currLevel + 1) && !isMaxLevel)
			{
				float difference = !isMaxLevel ? (param.GetPrepareTime(currLevel + 1) - param.GetPrepareTime()) : 0;
				string differenceText = difference > 0 ? "+" + difference : difference < 0 ? "" + difference : "";
				// For preparation time a drop counts as the positive change, so the sign test is
				// reversed.
				card.AddParam().SetParam(BMLanguagePack.GetTranslatedString("TID_SHOP_PREPARE_TIME"), param.GetPrepareTime() + "", differenceText, difference < 0);
			}
		}

		public virtual void HideCard()
		{
			if (toggle.targetGraphic != null)
				toggle.targetGraphic.enabled = true;
			if (card == null)
				return;

			card.SetDescription("");
			card.Reset();
		}

		public virtual void Upgrade()
		{
			int lvl = param.GetCurrentLevel() + 1;
			// Nothing is charged past the last level, but the item is still refreshed.
			if (lvl < param.maxUnlockLevel)
			{
				UserCareer.Instance.TakeMoney(param.GetUpgradePrice(lvl));
				param.Unlock(lvl);
				param.SetCurrentLevel(lvl);
			}
			UpdateItem();
		}

		public override void UpdateItem()
		{
			title.text = BMLanguagePack.GetTranslatedString(BMEquipmentParam.name[equipmentId]);

			int currLevel = param.GetCurrentLevel();
			// Equipment that is not owned (level -1) cannot be selected.
			toggle.interactable = (currLevel >= 0);
			if (upgrade3Anim != null && upgrade4Anim != null)
			{
				// Fill fraction of owned levels: level 1 of 4 gives (1+1)/4 = 0.5. Setting speed
				// to 0 holds the animation at that point.
				float progress = Mathf.Clamp01((float)(currLevel + 1) / (float)param.maxUnlockLevel);

				upgrade3Anim.speed = 0;
				upgrade3Anim.Play("Fill", 0, progress);

				upgrade4Anim.speed = 0;
				upgrade4Anim.Play("Fill", 0, progress);

				// The 3-step or 4-step bar is shown to match the number of level icons.
				upgrade3Anim.gameObject.SetActive(currLevel >= 0 && icons.Length == 3);
				upgrade4Anim.gameObject.SetActive(currLevel >= 0 && icons.Length == 4);
			}

			if (newIndicator != null)
			{
				newIndicator.SetActive(BMUserCareer.newUnlockList.Contains(equipmentId));
			}

			ShowCard();
		}
	}
}
