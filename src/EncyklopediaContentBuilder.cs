/*
 * Builds the scrolling encyclopedia with one entry per multi-ingredient dish, ordered by the level
 * that unlocks it, each paired with the single-ingredient foods for its ingredient types. Entries
 * are stacked barsOffsetY apart, and the content height is sized to fit. The entry whose dish id
 * equals the static currentElementID gets the new-visuals flag, and the scrollbar moves to it at
 * the end of the frame. OnScrollingContent toggles entries as they enter or leave the viewport's
 * range.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace GalleNo.FoodTruck
{

    public class EncyklopediaContentBuilder : MonoBehaviour
    {
        public GameObject content;
        public RectTransform viewPort;
        public Scrollbar verticalScroll;

        /// <summary>
        /// Negative, so each entry sits below the previous one; the content height is -barsOffsetY
        /// times the entry count, 500 for 5 dishes.
        /// </summary>
        public float barsOffsetY = -100f;
        private float currOffsetY;
        public static int currentElementID;

        public void Start()
        {
            // The first entry starts half a step down, -50 by default.
            currOffsetY = (barsOffsetY / 2);
            InitBuild();
        }

        public void OnScrollingContent()
        {
            foreach (Transform child in content.transform)
            {
                // Distance is measured from the viewport's pivot in its local space; the limit is
                // height - barsOffsetY, so an 800-tall viewport shows entries within 900.
                bool isInViewport = Mathf.Abs(viewPort.InverseTransformPoint(child.position).y) < (viewPort.rect.height - barsOffsetY);
                if (isInViewport != child.gameObject.activeSelf)
                {
                    child.gameObject.SetActive(isInViewport);
                }
            }
        }

        private void InitBuild()
        {
            BMFoodContainer[] allDishes = BMMenuCard.GetInstance().dishes;

            // Ordered by the index of the first level whose unlockDish matches the dish id.
            List<BMFoodContainer> dishes = (
                from x in allDishes
                where x.GetIngredients().Count > 1
                orderby Array.IndexOf(BMUserCareer.levelInfo, BMUserCareer.levelInfo.FirstOrDefault(z => z.unlockDish == x.id))
                select x
                ).ToList();

            List<BMFoodContainer> ingredients = (
                from x in allDishes
                where x.GetIngredients().Count == 1
                select x
                ).ToList();

            RectTransform contentRect = content.GetComponent<RectTransform>();
            contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, -barsOffsetY * dishes.Count);

            SetDescriptions(dishes, ingredients, content);
        }

        private void SetDescriptions(List<BMFoodContainer> dishes, List<BMFoodContainer> ingredients, GameObject content)
        {
            GameObject descriptionPrefab = Resources.Load<GameObject>("EncyklopediaDescription");
            
            foreach (BMFoodContainer dish in dishes)
            {
                var currentDescription = Instantiate(descriptionPrefab);
                currentDescription.transform.SetParent(content.transform);
                currentDescription.transform.localScale = descriptionPrefab.transform.localScale;
                // With the default offset, entries land at -50, -150, -250 and so on from the
                // prefab's position.
                currentDescription.transform.localPosition = descriptionPrefab.transform.position + (Vector3.up * currOffsetY);

                List<BMFoodContainer> dishIngredients = new List<BMFoodContainer>();

                foreach (BMIngredient ingredient in dish.GetIngredients())
                {
                    // Each dish owns its ingredient components, so the pairing goes by type.
                    // First() throws if no single-ingredient food has that type, so every dish
                    // ingredient type needs one.
                    dishIngredients.Add(ingredients.Where(x => x.GetIngredients()[0].type == ingredient.type).First());
                }

                var descriptionContent = currentDescription.GetComponent<EncyklopediaContentDescription>().
                    InitDescription(dish, dishIngredients);
                // The offset advances only after the entry is placed, so SetScrollPosition gets
                // this entry's own y.
                currOffsetY += barsOffsetY;

                SetScrollPosition(dish.id, currentDescription.transform.localPosition.y);
                SetNewVisuals(descriptionContent, dish.id);
            }
        }

        private void SetNewVisuals(EncyklopediaContentDescription descriptionContent, int orderID)
        {
                descriptionContent.ShowNewVisuals(orderID == currentElementID);
        }

        private void SetScrollPosition(int orderID, float y)
        {
            if (currentElementID == orderID)
            {
                RectTransform contentRect = content.GetComponent<RectTransform>();
                float maxScrollValue = contentRect.sizeDelta.y;
                // With 5 dishes the height is 500; at y = -250 this gives 1 - |-250 + 200| / 500 =
                // 0.9.
                float scrollPercentage = (1 - Mathf.Abs(y - (barsOffsetY * 2)) / maxScrollValue);

                StartCoroutine(DelayedSetScroll(scrollPercentage));
            }
        }

        /// <summary>
        /// The scrollbar value is applied at the end of the frame rather than during Start.
        /// </summary>
        IEnumerator DelayedSetScroll(float scrollPercentage)
        {
            yield return new WaitForEndOfFrame();
            verticalScroll.value = scrollPercentage;
        }
    }
}
