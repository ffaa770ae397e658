/*
 * Shop list entry for buying candy portions, tied to the shared KitchenCard. It shows a buy button
 * with a price until the candy count reaches its maximum. Its fill bar shows the current count
 * against the maximum.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class KitchenItemGadget : ShopScrollItem
	{
		public KitchenCard card;

		public Text title;
		public Sprite icon;
		public Animator upgradeAnim;
		public GameObject upgrade3;
		public GameObject upgrade4;

		public override void Awake()
		{
			base.Awake();

			// These level bars belong to the equipment layout and stay hidden for the gadget.
			upgrade3.SetActive(false);
			upgrade4.SetActive(false);

			UpdateItem();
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
			card.SetIcon(icon);

			card.SetButtonText("TID_BUY");
			card.SetDescription(BMLanguagePack.GetTranslatedString("TID_CANDY_PORTIONS"));

			// At the maximum count no price is set, so the buy button stays hidden by Reset.
			if (BMUserCareer.candyCurrNum < BMUserCareer.candyMaxNum)
			{
				card.SetPrice(BMUserCareer.candyCost);
			}
		}

		public virtual void HideCard()
		{
			if (toggle.targetGraphic != null)
				toggle.targetGraphic.enabled = true;
			if (card == null)
				return;

			card.Reset();
		}

		public virtual void Upgrade()
		{
			// Each purchase adds one portion and takes candyCost. At the maximum nothing is
			// charged.
			if (BMUserCareer.candyCurrNum < BMUserCareer.candyMaxNum)
			{
				UserCareer.Instance.TakeMoney(BMUserCareer.candyCost);
				BMUserCareer.candyCurrNum++;
			}
			UpdateItem();
		}

		public override void UpdateItem()
		{
			title.text = BMLanguagePack.GetTranslatedString("TID_FOOD_15");

			upgradeAnim.gameObject.SetActive(true);
			upgradeAnim.speed = 0;
			// Holds the fill at candyCurrNum / candyMaxNum; for example, 3 of 5 gives 0.6.
			upgradeAnim.Play("Fill", 0, ((float)BMUserCareer.candyCurrNum / (float)BMUserCareer.candyMaxNum));

			ShowCard();
		}
	}
}
