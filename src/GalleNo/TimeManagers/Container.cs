/*
 * Abstract touch target that can hold a food container, extending EventSystem with a use event and
 * highlighting by scale. Awake records the starting scale so SetHighlight can restore it later.
 * Subclasses call PrepareTempIngredients to merge the held and incoming ingredients into one
 * shared buffer.
 */
using UnityEngine;
using System.Collections.Generic;
using GalleNo.FoodTruck;


namespace GalleNo.TimeManagers
{
    public abstract class Container : EventSystem
    {
        public UnityEngine.Events.UnityEvent GetOnUseEvent ()
        {
            return onUseEvent;
        }

        public int layer;
        public string containerName;

        public FoodTruck.BMFoodContainer foodContainer
        {
            get;
            protected set;
        }

        /// <summary>
        /// A static buffer shared by every container. Each PrepareTempIngredients call overwrites
        /// it, so read it before another container runs.
        /// </summary>
        protected static List<BMIngredient> tempIngredients = new List<BMIngredient> (10);

        private UnityEngine.Events.UnityEvent onUseEvent = new UnityEngine.Events.UnityEvent ();
        protected Vector3 defaultScale;
        public float scale = 1;

        public override void Awake ()
        {
            base.Awake ();
            defaultScale = transform.localScale;
        }

        public virtual void OnUse ()
        {
            onUseEvent.Invoke ();
        }

        /// <summary>
        /// Adds the held container's ingredients first, then those of the argument. Either one may
        /// be null.
        /// </summary>
        protected virtual void PrepareTempIngredients (FoodTruck.BMFoodContainer foodContainer)
        {
            tempIngredients.Clear ();

            if (this.foodContainer != null) {
                foreach (FoodTruck.BMIngredient ingredient in this.foodContainer.GetIngredients ()) {
                    tempIngredients.Add (ingredient);
                }
            }

            if (foodContainer != null) {
                foreach (FoodTruck.BMIngredient ingredient in foodContainer.GetIngredients ()) {
                    tempIngredients.Add (ingredient);
                }
            }
        }

        /// <summary>
        /// With food held, the food is scaled by scale × its own GetScale × 1.1, and this object
        /// returns to its default scale. For example, 1 × 0.8 × 1.1 gives 0.88. With no food, this
        /// object itself grows by 1.1.
        /// </summary>
        protected virtual void SetHighlight (bool active)
        {
            float targetScale = active ? 1.1f : 1;

            if (foodContainer != null) {
                foodContainer.transform.localScale = Vector3.one * scale * foodContainer.GetScale () * targetScale;
                transform.localScale = defaultScale;
            } else {
                transform.localScale = defaultScale * targetScale;
            }
        }

        /// <summary>
        /// Clears the click listeners from the base class as well as the use listeners.
        /// </summary>
        public override void RemoveAllListeners ()
        {
            base.RemoveAllListeners ();
            onUseEvent.RemoveAllListeners ();
        }
    }
}
