/*
 * Row in the decoration upgrade list, bound by decorationParamID to one
 * BMUserCareer.decorationUpgrade entry. SetActive switches the highlight images and row height,
 * and the height decides the icon scale. UpdateIcon reads the entry's current level to pick the
 * level and icon sprites, and marks each level with a check or a lock. SelectIcon records which
 * icon is enlarged; the size change appears on the next SetHeight.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMUpgradeItem : MonoBehaviour
    {
        /// <summary>
        /// SetHeight compares exactly with inactiveSize, so any height other than 110 scales icons
        /// by 1.1.
        /// </summary>
        public const float activeSize = 115;
        public const float inactiveSize = 110;

        public int decorationParamID;
        public int informationType;
        public Text name;

        public Image activeArrow;
        public Image activeShadow;
        public Image rightShadow;

        public Image upgradeLevel;
        public Sprite[] upgradeLevelSprite;

        public Sprite[] upgradeIcon;
        public RectTransform[] icon;
        public RectTransform[] iconBG;

        public Sprite availableCheck;
        public Sprite availableLock;

        public Image[] availableIcon;

        private RectTransform rect;
        private float height;
        private int selectIcon;

        private Vector2 iconDefaultSize;
        private Vector2 iconBGDefaultSize;

        private void Awake()
        {
            activeArrow.enabled = false;
            activeShadow.enabled = false;
            rightShadow.enabled = true;

            rect = gameObject.GetComponent<RectTransform>();
            // Every icon and background is sized from element 0, so each array needs at least one
            // entry.
            iconDefaultSize = new Vector2(icon[0].sizeDelta.x, icon[0].sizeDelta.y);
            iconBGDefaultSize = new Vector2(iconBG[0].sizeDelta.x, iconBG[0].sizeDelta.y);
            // Runs after rect is assigned, since SetHeight writes to it.
            SetHeight(inactiveSize);
        }

        private void Start()
        {
            UpdateIcon();

            if(name != null)
            {
                name.text = BMLanguagePack.GetTranslatedString(BMDecorationParam.name[decorationParamID]);
            }
        }

        private void Update()
        {
        }

        public void SetActive(bool active)
        {
            activeArrow.enabled = active;
            activeShadow.enabled = active;
            rightShadow.enabled = !active;
            SetHeight(active ? activeSize : inactiveSize);
        }

        private void SetIconSize(float scale)
        {
                for (int i = 0; i < icon.Length; i++)
                {
                    // Row scale and selection multiply: a selected icon in an active row is 1.21
                    // times default, so 50 becomes 60.5.
                    float size = (selectIcon == i) ? 1.1f : 1;
                    icon[i].sizeDelta = iconDefaultSize * scale * size;
                    iconBG[i].sizeDelta = iconBGDefaultSize * scale * size;
                }
        }

        private void UpdateIcon()
        {
                // An out-of-range id leaves all sprites unchanged.
                if (decorationParamID >= 0 && decorationParamID < BMUserCareer.decorationUpgrade.Length)
                {
                    int id = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel();

                    if (id >= 0 && id < upgradeLevelSprite.Length && upgradeLevel != null)
                    {
                        upgradeLevel.sprite = upgradeLevelSprite[id];
                    }

                    if (id >= 0 && id < upgradeIcon.Length)
                    {
                        // Only the first icon shows the current-level sprite.
                        icon[0].gameObject.GetComponent<Image>().sprite = upgradeIcon[id];
                    }

                    if (availableIcon.Length > 0)
                    {
                        int count = BMUserCareer.decorationUpgrade[decorationParamID].Count();

                        // Markers go up to the smaller of the level count and the marker count.
                        // Available levels other than the current one are hidden, the current
                        // available level shows a check, and unavailable levels show a lock: with
                        // 3 levels, current 1 and levels 0 and 1 available, 0 is hidden, 1 is
                        // checked and 2 is locked.
                        for (int i = 0; i < count; i++)
                        {
                            if (i >= availableIcon.Length)
                                break;

                            availableIcon[i].gameObject.SetActive(true);

                            if (BMUserCareer.decorationUpgrade[decorationParamID].IsAvailable(i))
                            {
                                if (i != id)
                                {
                                    availableIcon[i].gameObject.SetActive(false);
                                }
                                else
                                {
                                    availableIcon[i].sprite = availableCheck;
                                }
                            }
                            else
                            {
                                availableIcon[i].sprite = availableLock;
                            }
                        }
                    }
                }
            }

        public void UpdateItem()
        {
            UpdateIcon();
        }

        private void SetHeight(float height)
        {
            rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);

            if (height == inactiveSize)
            {
                SetIconSize(1);
            }
            else
            {
                SetIconSize(1.1f);
            }

            this.height = height;
        }

        public BMDecorationParam GetDecorationParam()
        {
            return BMUserCareer.decorationUpgrade[decorationParamID];
        }

        public Sprite GetUpgradeIcon()
        {
            // Returns the next level's icon; at the last level it falls back to the last sprite: 4
            // icons and current level 3 give index 3.
            int id = BMUserCareer.decorationUpgrade[decorationParamID].GetCurrentLevel() + 1;

            if (id >= upgradeIcon.Length)
                id--;

            return upgradeIcon[id];
        }

        public float GetHeight()
        {
            return height;
        }

        public int GetSelectedIcon()
        {
            return selectIcon;
        }

        public void SetPosition(float pos)
        {
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, pos);
        }

        public void SelectIcon(int iconID)
        {
            // Out-of-range ids are ignored, and the sound plays only when the selection changes.
            if (iconID >= 0 && iconID < icon.Length)
            {
                if (selectIcon != iconID)
                {
                    SoundsManager.PlaySound(SoundsName.screen_open);
                }

                selectIcon = iconID;
            }
        }
    }
}
