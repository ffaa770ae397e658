/*
 * One selectable level icon on the decoration card. Its active and locked child objects show
 * whether the level is owned and in use. Turning its toggle on selects level id on the card, and
 * turning it off does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class DecorationUpgradeIcon : ShopScrollItem
	{
		public DecorationCard card;

		public int id;
		public GameObject active;
		public GameObject locked;
		public Image icon;

		public void SetUpgrade(Sprite icon, bool isActive, bool isLocked)
		{
			// A null sprite keeps the sprite that is already assigned.
			if (icon != null)
				this.icon.sprite = icon;
			active.SetActive(isActive);
			locked.SetActive(isLocked);

			if (isActive)
				toggle.isOn = true;
		}

		public void SetActive(bool active)
		{
			this.active.SetActive(active);
		}

		public void SetLocked(bool locked)
		{
			this.locked.SetActive(locked);
		}

		public override void OnToggleChanged(bool value)
		{
			if (value)
			{
				if (DecorationCard.activeButtonSound)
				{
					SoundsManager.PlaySound(SoundsName.menu1);
				}
				DecorationCard.activeButtonSound = true;
				card.SelectUpgrade(id);
			}
		}

		public void Reset()
		{
			toggle.isOn = false;
		}
	}
}
