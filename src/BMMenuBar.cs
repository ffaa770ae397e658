/*
 * Runs the shared top bar, which shows money and one of the back, exit or settings buttons.
 * Screens configure it through the static SetBackType and SetDelegateFunction. Because that state
 * is static, the most recent caller wins, and the visible instance applies a type change on its
 * next Update. While the displayed money differs from UserCareer's money, it moves toward it, the
 * icon pulses and the coin sound plays.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMMenuBar : MonoBehaviour
    {
        public enum BackType
        {
            Back,
            Exit,
            Settings,
            None
        }

        public delegate void Function();

        /// <summary>
        /// The displayed amount is static, so it carries over between menu bar instances. SetMoney
        /// sets it directly, with no animation.
        /// </summary>
        private static float money = 0;
        private static Function back = null;
        private static BackType backType = BackType.Back;
        private static bool backTypeChange = false;

        public Text moneyText;
        public GameObject exitButton;
        public GameObject backButton;
        public GameObject settingsButton;
        public RectTransform moneyIcon;

        private int buttonType = 0;

        void Start()
        {
            UpdateBackButton();
        }

        void UpdateBackButton()
        {
            backButton.SetActive(backType == BackType.Back);
            exitButton.SetActive(backType == BackType.Exit);
            settingsButton.SetActive(backType == BackType.Settings);
            backTypeChange = false;
        }

        void Update()
        {
            if (money != UserCareer.Instance.Money)
            {
                if (!SoundsManager.IsPlayingSound(SoundsName.coins))
                {
                    SoundsManager.PlaySound(SoundsName.coins);
                }
                // The catch-up rate is at least 100, or the whole gap when the gap is larger. For
                // a gap of 500 the speed is 500, so the lerp factor is Time.deltaTime * 1000.
                float speed = 100;
                float dif = Mathf.Abs(money - UserCareer.Instance.Money);
                if (dif > speed)
                {
                    speed = dif;
                }

                money = BMApplicationData.Lerp(money, UserCareer.Instance.Money, Time.deltaTime * speed * 2.0f);

                // A sine wave at 8 cycles per second is mapped into a scale between 1 and 1.15.
                float scale = 1 + (1 + Mathf.Sin(Time.time * 3.1415f * 2 * 8.0f)) / 2 * 0.15f;
                moneyIcon.localScale = new Vector3(scale, scale, 1);
            }
            else
            {
                if (SoundsManager.IsPlayingSound(SoundsName.coins))
                {
                    SoundsManager.StopSound(SoundsName.coins);
                }
                moneyIcon.localScale = new Vector3(1, 1, 1);
            }
            // The display shows money truncated to an integer, so fractional progress during the
            // lerp never appears.
            moneyText.text = "" + (int)money;

            if (backTypeChange)
            {
                UpdateBackButton();
            }

            // Escape is ignored in settings mode, so screens that use that mode must handle Escape
            // themselves.
            if (Input.GetKeyDown(KeyCode.Escape) && backType != BackType.Settings)
            {
                BackButton();
            }
        }

        /// <summary>
        /// When no callback is registered, nothing happens and no click sound plays.
        /// </summary>
        public void BackButton()
        {
            if (back != null)
            {
                SoundsManager.PlaySound(SoundsName.menu1);
                back();
            }
        }

        public static void SetMoney(float value)
        {
            money = value;
        }

        public static void SetDelegateFunction(Function back)
        {
            BMMenuBar.back = back;
        }

        public static void SetBackType(BackType type)
        {
            backType = type;
            backTypeChange = true;
        }
    }
}
