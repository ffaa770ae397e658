/*
 * Food container that builds itself from a serialized list of ingredient prefabs instead of from
 * its existing children.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class BMFoodCreator : BMFoodContainer {
        public List<BMIngredient> ingredients;

        public override void Awake() {
            // The copies are parented before base.Awake, so their sprite renderers are gathered
            // for flashing and sorting.
            foreach(BMIngredient ingredient in ingredients) {
                if (ingredient == null) continue;
                
                GameObject currentIngredient = Instantiate(ingredient.gameObject);
                currentIngredient.transform.SetParent(transform);
                currentIngredient.transform.localPosition = Vector3.zero;
            }

            base.Awake();
        }

        /// <summary>
        /// Lists the serialized references rather than the copies made in Awake, and skips null
        /// entries.
        /// </summary>
        public override void Init() {
            ingredientsList.Clear();

            foreach(BMIngredient ingredient in ingredients) {
                if(ingredient != null) {
                    ingredientsList.Add(ingredient);
                }
            }
        }
    }
}
