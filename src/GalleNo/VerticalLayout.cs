/*
 * Stacks the active RectTransform children from top to bottom with padding and spacing, then sets
 * this object's height to fit them; ShowItem scrolls the content so that a chosen child sits at
 * the top. UpdateLayout runs on Start only if initOnStart is set.
 */
using System;
using UnityEngine;

namespace GalleNo
{
    [RequireComponent(typeof(RectTransform))]
    public class VerticalLayout : MonoBehaviour
    {
        public float padding;
        public float spacing;
        public bool initOnStart;

        public float height
        {
            get; private set;
        }

        //RectTransform
        private RectTransform rectTransform;

        // Use this for initialization
        void Start()
        {
            if (initOnStart)
            {
                UpdateLayout();
            }
        }

        public void UpdateLayout()
        {
            float y = padding;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
                // Only active children whose transform is a RectTransform are placed; the others
                // take up no space.
                if (t.gameObject.activeSelf && t.GetType().Equals(typeof(RectTransform)))
                {
                    RectTransform childRT = (RectTransform)t;
                    Vector3 pos = childRT.localPosition;
                    // Local y is the negative of the running offset, so the children go downward.
                    pos.y = -y;
                    childRT.localPosition = pos;
                    y += childRT.rect.height + spacing;
                }
            }
            // Removes the spacing added after the last child and adds the bottom padding, e.g.
            // padding 10, spacing 5 and two children of height 50 give 10+50+5+50+10 = 125.
            y -= spacing;
            y += padding;
            height = y;
            // Fetched on first use, so this works even when called before Start.
            if (rectTransform == null)
            {
                rectTransform = gameObject.GetComponent<RectTransform>();
            }
            Vector2 rectSize = rectTransform.sizeDelta;
            rectSize.y = height;
            rectTransform.sizeDelta = rectSize;
        }

        public void ShowItem(int index)
        {
            float y = padding;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform t = transform.GetChild(i);
                if (t.gameObject.activeSelf && t.GetType().Equals(typeof(RectTransform)))
                {
                    RectTransform childRT = (RectTransform)t;
                    // Compares the sibling index, not the count of active items, so inactive
                    // siblings before index still count toward the stop.
                    if (i >= index)
                    {
                        break;
                    }
                    // With the numbers above, index 1 stops after the first child, giving y = 65.
                    y += childRT.rect.height + spacing;
                }
            }
            if (rectTransform == null)
            {
                rectTransform = gameObject.GetComponent<RectTransform>();
            }
            // Moves this content up by the offset of item index so that item sits at the top of its
            // parent.
            Vector2 anchoredPosition = rectTransform.anchoredPosition;
            anchoredPosition.y = y;
            rectTransform.anchoredPosition = anchoredPosition;
        }
    }
}
