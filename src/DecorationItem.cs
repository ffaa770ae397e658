/*
 * Represents one decoration type in the shop list and binds it to the shared DecorationCard. When
 * its toggle turns on, it rebuilds the card with one icon per level sprite and selects the owned
 * level. When the toggle turns off, it clears the card. Upgrade charges for a level and unlocks
 * it, then rebuilds the card.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class DecorationItem : ShopScrollItem
	{
		public DecorationCard card;

		public Text title;
		public int decorationId;
		public Sprite[] icons;

		private BMDecorationParam decorationParam;

		public override void Awake()
		{
			base.Awake();
			// Keeps the inspector value within 0 to eMax-1, so the index into decorationUpgrade
			// and name stays valid.
			decorationId = Mathf.Clamp(decorationId, 0, BMDecorationParam.eMax - 1);
			decorationParam = BMUserCareer.decorationUpgrade[decorationId];
			title.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[decorationId]);
		}

		public override void OnToggleChanged(bool value)
		{
			base.OnToggleChanged(value);

			if (value)
			{
				if (BMDecorationScreen.activeButtonSound)
				{
					SoundsManager.PlaySound(SoundsName.menu1);
				}
				BMDecorationScreen.activeButtonSound = true;
				ShowCard();
				return;
			}

			HideCard();
		}

		public virtual void ShowCard()
		{
			// Hides this item's own highlight graphic while its card is open; HideCard shows it
			// again.
			if (toggle.targetGraphic != null)
				toggle.targetGraphic.enabled = false;
			if (card == null)
				return;
			card.Reset();
			card.SetItem(this);

			for (int i = 0; i < icons.Length; i++)
			{
				// An icon is marked active when its index equals the owned level, and locked when
				// that level is not yet available.
				card.AddUpgrade().SetUpgrade(icons[i], decorationParam.GetCurrentLevel() == i, !decorationParam.IsAvailable(i));
			}
			card.SelectUpgrade(decorationParam.GetCurrentLevel());
		}

		public virtual void HideCard()
		{
			if (toggle.targetGraphic != null)
				toggle.targetGraphic.enabled = true;
			if (card == null)
				return;
			card.Reset();
		}

		public virtual void Upgrade(int level)
		{
			// Money is taken only for levels that are not already owned; an owned level just
			// refreshes the card.
			if (!decorationParam.IsAvailable(level))
			{
				UserCareer.Instance.TakeMoney(decorationParam.GetUpgradePrice(level));
				decorationParam.Unlock(level);
				decorationParam.SetCurrentLevel(level);
			}
			ShowCard();
		}

		public BMDecorationParam GetParam()
		{
			return decorationParam;
		}
	}
}
