/*
 * One equipment card in the food upgrade list shows the translated equipment name, an upgrade
 * level badge and icon taken from the player's career data, and a marker when the equipment is in
 * the newly unlocked list. SetActive switches between the selected look (arrow, shadow, taller
 * card) and the unselected look. SetHeight resizes the card and scales both icons from the sizes
 * saved in Awake, so Awake must run before either call.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class BMEquipmentItem : MonoBehaviour
	{
		/// <summary>
		/// Card heights for the selected and unselected states; SetHeight compares against
		/// inactiveSize exactly to pick the icon scale.
		/// </summary>
		public const float activeSize = 115	;
		public const float inactiveSize = 110;


		public int equipmentParamID;
		public int informationType;
		public Text name;
		public Image activeArrow;
		public Image activeShadow;
		public Image rightShadow;
		public Image upgradeLevel;
		public Sprite[] upgradeLevelSprite;
		public Sprite[] upgradeIcon;
		public RectTransform icon;
		public RectTransform iconBG;
		public GameObject newEquipment;

		private RectTransform rect;
		private float height;

		private Vector2 iconDefaultSize;
		private Vector2 iconBGDefaultSize;


		void Awake ()
		{
			activeArrow.enabled = false;
			activeShadow.enabled = false;
			rightShadow.enabled = true;


			rect = gameObject.GetComponent<RectTransform> ();
			// The default sizes are copied once so later scaling always starts from them and never
			// compounds.
			iconDefaultSize = new Vector2 (icon.sizeDelta.x, icon.sizeDelta.y);
			iconBGDefaultSize = new Vector2 (iconBG.sizeDelta.x, iconBG.sizeDelta.y);
			SetHeight (BMEquipmentItem.inactiveSize);

		}

		void Start ()
		{
			UpdateIcon ();
			name.text = BMLanguagePack.GetTranslatedString (BMEquipmentParam.name[equipmentParamID]);
		}


		void Update() {
		}

		public void SetActive (bool active)
		{
			activeArrow.enabled = active;
			activeShadow.enabled = active;
			rightShadow.enabled = !active;

			
			SetHeight(active ? BMEquipmentItem.activeSize : BMEquipmentItem.inactiveSize);
		}

		
		private void SetIconSize(float scale)
		{
			// The extra factor k means the unselected icon is 1.1 times its default size and the
			// selected icon 1.21 times, e.g. 100 becomes 110 or 121.
			float k = 1.1f;
			icon.sizeDelta = iconDefaultSize * scale * k;
			iconBG.sizeDelta = iconBGDefaultSize * scale * k;
		}


		private void UpdateIcon ()
		{
			// level icon
			if (equipmentParamID >= 0 && equipmentParamID < BMUserCareer.equipment.Length) {
				int levelID = BMUserCareer.equipment[equipmentParamID].GetCurrentLevel();

				// A negative level hides the badge and shows the first icon.
				if (levelID >= 0) {
					upgradeLevel.gameObject.SetActive(true);

					if (levelID < upgradeLevelSprite.Length && upgradeLevel != null) {
						upgradeLevel.sprite = upgradeLevelSprite[levelID];
					}
					
					// From level 1 on, the icon is taken one slot ahead, e.g. level 2 uses
					// upgradeIcon[3]; level 0 keeps the current sprite.
					if (levelID > 0 && levelID + 1 < upgradeIcon.Length) {
						icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[levelID + 1];
					}
				} else {
					upgradeLevel.gameObject.SetActive(false);
					icon.gameObject.GetComponent<Image>().sprite = upgradeIcon[0];
				}
			}

			// new equipment
			int size = BMUserCareer.newUnlockList.Count;
			// The marker is cleared first so a stale one disappears, then shown on the first
			// matching id in the unlock list.
			newEquipment.SetActive (false);
			for (int i = 0; i < size; ++i) {
				if (equipmentParamID == BMUserCareer.newUnlockList[i]) {
					newEquipment.SetActive (true);
					return;
				}
			}

		}

		public void UpdateItem() {
			UpdateIcon ();
		}

		private void SetHeight(float height)
		{
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

			// Any height other than exactly inactiveSize gets the larger icons.
			if (height == BMEquipmentItem.inactiveSize) {
				SetIconSize(1.0f);
			} else {
				SetIconSize(1.1f);
			}
			
			this.height = height;
		}

		public BMEquipmentParam GetEquipmentParam() {
			return BMUserCareer.equipment[equipmentParamID];
		}

		public int GetUpgradeSize() {
			return upgradeLevelSprite.Length;
		}

		public Sprite GetUpgradeIcon() {
			// next ends up as the level plus two, capped at the last index: level 1 gives 3, and
			// level 3 with four icons gives 5, which is capped to 3.
			int next = BMUserCareer.equipment [equipmentParamID].GetCurrentLevel () + 1;
			next ++;
			if (next >= upgradeIcon.Length) {
				next = upgradeIcon.Length - 1;
			}

			return upgradeIcon [next];
		}

		public float GetHeight() {
			return height;
		}

		public void SetPosition(float pos) {
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
		}
	}
}// namespace
