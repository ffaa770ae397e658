/*
 * Lets a Text inside a ScrollRect scroll when its content overflows, and can scroll it
 * automatically. Each Update, until scrolling is enabled, it checks for overflow, then stretches
 * the text's RectTransform to its preferred size along the scroll axis and resets the view to the
 * start. Afterwards, autoScroll moves a 0–1 scrollValue every frame and maps it to the normalized
 * position, pausing at each end.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo
{
    [RequireComponent(typeof(Text))]
    public class UIText : MonoBehaviour
    {
        public ScrollRect scroll;
        public bool autoScroll;
        public float scrollSpeed = 1;
        public const float horizontalSpeed = 1;
        public const float verticalSpeed = 1;

        private Text text;
        private RectTransform rect;
        /// <summary>
        /// Set once and never cleared here, so the resize in Update runs only on the first frame
        /// that finds overflow.
        /// </summary>
        private bool canScroll;
        private float scrollValue;

        // Use this for initialization
        void Start()
        {
            text = gameObject.GetComponent<Text>();
            rect = gameObject.GetComponent<RectTransform>();
        }

        // Update is called once per frame
        void Update()
        {
            if (!canScroll)
            {
                if (scroll != null)
                {
                    // Without best fit the text always counts as scrollable; with best fit, only
                    // when the visible character count is below the generated count minus one.
                    if (!text.resizeTextForBestFit || text.cachedTextGenerator.characterCount - 1 > text.cachedTextGenerator.characterCountVisible)
                    {
                        canScroll = true;
                    }
                }
                if (canScroll)
                {
                    Vector2 rcSize = rect.sizeDelta;
                    if (scroll.horizontal)
                    {
                        rcSize.x = text.preferredWidth;
                    }
                    else if (scroll.vertical)
                    {
                        rcSize.y = text.preferredHeight;
                    }
                    rect.sizeDelta = rcSize;

                    // Horizontal 0 is the left edge and vertical 1 the top, so the view starts at
                    // the beginning of the text.
                    scroll.horizontalNormalizedPosition = 0;
                    scroll.verticalNormalizedPosition = 1;
                }
            }
            if (canScroll && autoScroll)
            {
                if (scroll.horizontal)
                {
                    // Speed scales with font size over text width, e.g. fontSize 20, width 400,
                    // deltaTime 0.02 and both speeds 1 add 0.001 per frame.
                    scrollValue += 1 / text.preferredWidth * text.fontSize * Time.deltaTime * horizontalSpeed * this.scrollSpeed;
                    if (scrollValue > 1)
                    {
                        scrollValue = 0;
                    }
                    // The first and last tenth of each cycle hold the view at an end; between them
                    // 0.1–0.9 maps linearly onto 0–1, e.g. 0.3 gives 0.25.
                    if (scrollValue < 0.1f)
                    {
                        scroll.horizontalNormalizedPosition = 0;
                    }
                    else
                    if (scrollValue > 0.9f)
                    {
                        scroll.horizontalNormalizedPosition = 1;
                    }
                    else
                    {
                        scroll.horizontalNormalizedPosition = (scrollValue - 0.1f) / 0.8f;
                    }
                }
                else
                if (scroll.vertical)
                {
                    // The vertical cycle runs from 1 down to 0 and wraps back to 1, using the rect
                    // height set earlier instead of preferredHeight.
                    scrollValue -= 1 / rect.sizeDelta.y * text.fontSize * Time.deltaTime * verticalSpeed * this.scrollSpeed;
                    if (scrollValue < 0)
                    {
                        scrollValue = 1;
                    }
                    if (scrollValue < 0.1f)
                    {
                        scroll.verticalNormalizedPosition = 0;
                    }
                    else
                    if (scrollValue > 0.9f)
                    {
                        scroll.verticalNormalizedPosition = 1;
                    }
                    else
                    {
                        scroll.verticalNormalizedPosition = (scrollValue - 0.1f) / 0.8f;
                    }
                }
            }
        }

        private void OnDisable()
        {
            scrollValue = 0;
        }
    }
}
