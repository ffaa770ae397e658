/*
 * Shop card for kitchen equipment and the candy gadget. It shows an icon, a price with an upgrade
 * or buy button, a description and up to several stat rows. KitchenItem and KitchenItemGadget fill
 * it after calling Reset. UpgradeAction sends the button press to whichever item type is bound
 * through SetItem.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class KitchenCard : ShopCard
	{
		public Image icon;
		public Button upgradeButton;
		public Text buttonText;
		public Text price;
		public Image coins;
		public GameObject description;
		public ScrollText scrollTextDescription;
		public Text descriptionText;

		public List<GameObject> kitchenParamsBackground;
		public List<KitchenCardParam> kitchenParams;

		/// <summary>
		/// Cache that lets SetDescription skip the text rebuild when the same text is set again.
		/// </summary>
		private string lastDescriptionText;

		public void Awake()
		{
			buttonText.text = BMLanguagePack.GetTranslatedString("TID_UPGRADE");
		}

		public void SetIcon(Sprite icon)
		{
			this.icon.sprite = icon;
		}

		public void SetPrice(float price)
		{
			coins.enabled = true;
			this.price.enabled = true;
			this.price.text = QuamelixUtility.ToCoins(price);
			upgradeButton.gameObject.SetActive(true);

			upgradeButton.interactable = price <= UserCareer.Instance.Money;

			// Steps the button's animator by one frame's time right after interactable changes, so
			// its visual state follows at once.
			if (upgradeButton.animator != null)
				upgradeButton.animator.Update(Time.deltaTime);
		}

		public void SetDescription(string text)
		{
			description.GetComponent<Image>().enabled = true;
			descriptionText.enabled = true;
			// Rebuilding the scroll text only on change keeps the scroll state while the same item
			// stays selected.
			if (lastDescriptionText != text)
			{
				descriptionText.text = text;
				scrollTextDescription.Rebuild();
				lastDescriptionText = text;
			}
		}

		public void SetButtonText(string textId)
		{
			buttonText.text = BMLanguagePack.GetTranslatedString(textId);
		}

		public KitchenCardParam AddParam()
		{
			// Reuses the first hidden row. If every row is active, the last row is returned again.
			KitchenCardParam param = kitchenParams[kitchenParams.Count - 1];
			for (int i = 0; i < kitchenParams.Count; i++)
			{
				if (!kitchenParams[i].gameObject.activeSelf)
				{
					param = kitchenParams[i];
					break;
				}
			}

			param.gameObject.SetActive(true);

			int count = 0;
			for (int i = 0; i < kitchenParams.Count; i++)
			{
				if (kitchenParams[i].gameObject.activeSelf)
					count++;
			}

			for (int i = 0; i < kitchenParamsBackground.Count; i++)
			{
				// Only the background sized for the current row count is shown. With 3 active
				// rows, only kitchenParamsBackground[2] is visible.
				kitchenParamsBackground[i].SetActive((i + 1) == count);
			}

			return param;
		}

		public void HidePrice()
		{
			coins.enabled = false;
			price.enabled = false;
			upgradeButton.interactable = false;
			upgradeButton.gameObject.SetActive(false);
			// Puts back the default label, because the gadget switches it to TID_BUY.
			buttonText.text = BMLanguagePack.GetTranslatedString("TID_UPGRADE");
		}

		public virtual void UpgradeAction()
		{
			SoundsManager.PlaySound(SoundsName.menu1);
			if (item != null)
			{
				// Items are matched by exact type, so a subclass of KitchenItem or of
				// KitchenItemGadget is not upgraded here.
				if (item.GetType() == typeof(KitchenItem))
				{
					((KitchenItem)item).Upgrade();
				}
				else if (item.GetType() == typeof(KitchenItemGadget))
				{
					((KitchenItemGadget)item).Upgrade();
				}
			}

			BMTutorialEquipment.UpgradeButton();
			BMEquipmentScreen.UpdateProgress();
		}

		public void ResetParams()
		{
			foreach (var param in kitchenParams)
			{
				param.gameObject.SetActive(false);
			}

			foreach (var background in kitchenParamsBackground)
			{
				background.SetActive(false);
			}
		}

		public override void Reset()
		{
			HidePrice();
			ResetParams();
			descriptionText.enabled = false;
			description.GetComponent<Image>().enabled = false;
		}
	}
}
