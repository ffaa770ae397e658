/*
 * Represents a food item or holder built from BMIngredient components found anywhere in its child
 * hierarchy, and answers questions about its price, availability and ingredient match. Awake
 * records the starting scale and gathers every SpriteRenderer under it, then Init gathers the
 * ingredients; subclasses can override Init to supply the list differently. The gathered renderers
 * are shared by the flashing indicator and by sorting-order shifts. Matching compares ingredient
 * type, and optionally state, pairing each ingredient with a distinct one in the other container.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class BMFoodContainer: MonoBehaviour {
        public static readonly Color redIndicator = new Color(1.0F, 0.5F, 0.3F);

        [HideInInspector]
        public bool isUnlocked = true;

        public int id;

        protected float defaultScale;
        protected List<BMIngredient> ingredientsList = new List<BMIngredient>();
        protected List<SpriteRenderer> spriteRendererList = new List<SpriteRenderer>();

        protected int layer;

        protected bool colorIndicator;
        protected Color color;

        /*
         * INITIALIZATION
         */
        public virtual void Awake() {
            // Only the x scale is kept, so GetScale returns that axis alone.
            defaultScale = gameObject.transform.localScale.x;

            spriteRendererList.Clear();
            // The renderer list must be filled before Init, because Update, SetColorIndicator and
            // SetSortingLayer all walk it.
            FindAllSpriteRenderer(transform);

            Init();
        }

        public virtual void Init() {
            ingredientsList.Clear();
            FindAllIngredients(transform);
        }

        /*
         * MAIN METHODS
         */
        public virtual void Update() {
            if (colorIndicator) {
                // PingPong on 1.5 times game time moves the blend 0→1→0 every 2 / 1.5 ≈ 1.33 s,
                // pulsing between white and the red tint.
                color = Color.Lerp(Color.white, redIndicator, Mathf.PingPong(Time.time * 1.5F, 1.0F));
                foreach (SpriteRenderer spriteRenderer in spriteRendererList) {
                    spriteRenderer.color = color;
                }
            }
        }

        public void SetColorIndicator(bool active) {
            // Every sprite is reset to white only when the state flips, so turning the indicator
            // off does not leave sprites on the last pulse colour.
            if (colorIndicator != active) {
                foreach (SpriteRenderer spriteRenderer in spriteRendererList) {
                    spriteRenderer.color = Color.white;
                }
            }
            colorIndicator = active;
        }

        /// <summary>
        /// Depth-first walk that includes the starting transform itself as well as every
        /// descendant.
        /// </summary>
        private void FindAllSpriteRenderer(Transform parent) {
            SpriteRenderer spriteRenderer = parent.GetComponent<SpriteRenderer>();
            if (spriteRenderer != null) {
                spriteRendererList.Add(spriteRenderer);
            }

            for (int i = 0; i < parent.childCount; ++i) {
                FindAllSpriteRenderer(parent.GetChild(i));
            }
        }

        private void FindAllIngredients(Transform parent) {
            BMIngredient[] ingredients = parent.GetComponents<BMIngredient>();
            foreach (BMIngredient ingredient in ingredients) {
                ingredientsList.Add(ingredient);
            }

            for (int i = 0; i < parent.childCount; ++i) {
                FindAllIngredients(parent.GetChild(i));
            }
        }

        private void AddSortingLayer(int add) {
            // Shifts by a delta rather than setting an absolute order, which keeps each sprite's
            // order relative to the others.
            if (add == 0) return;

            foreach (SpriteRenderer spriteRenderer in spriteRendererList) {
                spriteRenderer.sortingOrder += add;
            }
        }

        /*
         * SETS AND GETS
         */
        public void SetSortingLayer(int layer) {
            // Example: going from layer 0 to 3 adds 3 to every sprite, and then going from 3 to 1
            // adds -2.
            AddSortingLayer(layer - this.layer);
            this.layer = layer;
        }

        /// <summary>
        /// Sums the current-level price of each ingredient's equipment; an ingredient listed twice
        /// is counted twice.
        /// </summary>
        public float GetPrice() {
            float result = 0.0F;
            for (int i = 0; i < ingredientsList.Count; i++) {
                result += BMIngredient.GetPrice(ingredientsList[i].type);
            }
            return result;
        }

        /// <summary>
        /// Gives the same sum at a chosen equipment level, which BMEquipmentParam.GetPrice(int)
        /// clamps into range.
        /// </summary>
        public float GetPrice(int level) {
            float result = 0.0F;
            for (int i = 0; i < ingredientsList.Count; i++) {
                result += BMIngredient.GetPrice(ingredientsList[i].type, level);
            }
            return result;
        }

        public float GetScale() {
            return defaultScale;
        }

        public List<BMIngredient> GetIngredients() {
            return ingredientsList;
        }

        public bool ExistsIngredients(BMIngredient.Type type) {
            foreach (BMIngredient ingredient in ingredientsList) {
                if (ingredient.type == type) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only if every ingredient's equipment is available; an empty container counts as
        /// available.
        /// </summary>
        public bool IsAvailable() {
            for (int i = 0; i < ingredientsList.Count; ++i) {
                if (!BMIngredient.IsAvailable(ingredientsList[i].type)) return false;
            }
            return true;
        }

        public bool CompareIngredients(BMFoodContainer container, bool checkState) {
            // Equal counts plus a full one-way match mean both lists hold the same multiset of
            // types, and of states when checkState is set.
            if (ingredientsList.Count != container.ingredientsList.Count) return false;
            return CompareSimilarIngredients(container, checkState);
        }

        /// <summary>
        /// Checks that each ingredient here pairs with a distinct, not yet used ingredient in the
        /// other container, so the other may hold extras: {Bread, Sausage} against {Bread, Sausage,
        /// Ketchup} is true, while {Ketchup, Ketchup} against {Ketchup} is false because the single
        /// Ketchup can be matched only once.
        /// </summary>
        public bool CompareSimilarIngredients(BMFoodContainer container, bool checkState) {
            int size0 = ingredientsList.Count;
            int size1 = container.ingredientsList.Count;
            bool[] matched = new bool[size1];

            for (int i0 = 0; i0 < size0; ++i0) {
                bool contains = false;
                for (int i1 = 0; i1 < size1; ++i1) {
                    if (matched[i1]) continue;

                    if (ingredientsList[i0].type == container.ingredientsList[i1].type) {
                        // With checkState set, a same-type ingredient in a different state is
                        // skipped and the search moves on to the next candidate.
                        if (checkState) {
                            if (ingredientsList[i0].state != container.ingredientsList[i1].state) continue;
                        }
                        matched[i1] = true;
                        contains = true;
                        break;
                    }
                }

                if (!contains) return false;
            }
            return true;
        }

        /// <summary>
        /// The returned container takes the given list itself rather than a copy, so later changes
        /// to either show in both, and it replaces the list of whatever object BMMenuCard returns.
        /// </summary>
        public static BMFoodContainer GetTempContainer(List<BMIngredient> ingredients) {
            BMFoodContainer container = BMMenuCard.GetTempContainter();
            container.ingredientsList = ingredients;
            return container;
        }
    }
}
