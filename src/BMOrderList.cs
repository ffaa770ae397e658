using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck {
    /// <summary>
    /// The order bubble over a waiting customer: one icon per ordered dish, side by side. The
    /// background's fill and colour show the customer's patience.
    /// </summary>
    public class BMOrderList: MonoBehaviour {
        private const float iconSpacing = 0.8F;
        private const float highlightScale = 1.2F;

        public SpriteRenderer orderBakground;

        private List<BMFoodContainer> orders = new List<BMFoodContainer>();
        private List<GameObject> icons = new List<GameObject>();
        private int layer;

        /// <summary>
        /// The background takes the layer itself and the icons the one above it.
        /// </summary>
        public void SetLayer(int layer) {
            this.layer = layer;
            orderBakground.sortingOrder = layer;
            foreach (GameObject icon in icons) {
                icon.GetComponent<SpriteRenderer>().sortingOrder = layer + 1;
            }
        }

        /// <summary>
        /// Icons are centred on the bubble, so two orders sit at -0.4 and 0.4.
        /// </summary>
        public void Create(List<BMFoodContainer> orders) {
            for (int i = 0; i < orders.Count; i++) {
                GameObject icon = new GameObject("Order_" + orders[i].id);
                icon.transform.SetParent(transform, false);
                icon.transform.localPosition = new Vector3((i - (orders.Count - 1) / 2.0F) * iconSpacing, 0.0F, 0.0F);

                SpriteRenderer iconRenderer = icon.AddComponent<SpriteRenderer>();
                SpriteRenderer dishRenderer = orders[i].GetComponent<SpriteRenderer>();
                if (dishRenderer != null) {
                    iconRenderer.sprite = dishRenderer.sprite;
                }
                iconRenderer.sortingOrder = layer + 1;

                this.orders.Add(orders[i]);
                icons.Add(icon);
            }
        }

        /// <summary>
        /// Removes the first icon of that order; the others keep their places.
        /// </summary>
        public void Destroy(BMFoodContainer food) {
            int index = orders.IndexOf(food);
            if (index < 0) return;

            UnityEngine.Object.Destroy(icons[index]);
            orders.RemoveAt(index);
            icons.RemoveAt(index);
        }

        public void DestroyAll() {
            foreach (GameObject icon in icons) {
                UnityEngine.Object.Destroy(icon);
            }
            orders.Clear();
            icons.Clear();
        }

        /// <summary>
        /// Enlarges the icons of that order and sets the rest back; null sets them all back.
        /// </summary>
        public void HighlightOrder(BMFoodContainer food) {
            for (int i = 0; i < icons.Count; i++) {
                bool highlight = food != null && orders[i] == food;
                icons[i].transform.localScale = Vector3.one * (highlight ? highlightScale : 1.0F);
            }
        }
    }
}
