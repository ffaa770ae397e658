/*
 * Trash bin. When a dragged container holding food hovers over it, the lid plays its open
 * animation and sound, and leaving plays the close. Putting such a container in records each
 * ingredient as used, charges the food's price capped at current money and consumes the container.
 * It then destroys any food still attached, shows the money change, adds to Achi_6 and closes the
 * lid.
 */
using UnityEngine;
using UnityEngine.UI;
using GalleNo.TimeManagers;
using DG.Tweening;

namespace GalleNo.FoodTruck {
    public class Trash : EventSystem {
        public Animator anim;

        protected State currentState = State.Close;

        protected enum State {
            Open, Close
        }

        public override void OnEnter() {
            EventSystem dragTile = EventSystem.GetDragEventSystem();
            // Nothing being dragged, or the bin itself being dragged, leaves the lid as it is.
            if (dragTile == null || dragTile == this)
                return;

            Container container = dragTile.gameObject.GetComponent<Container>();
            if (container != null && container.foodContainer != null && currentState != State.Open) {
                // State changes only when an Animator is assigned, so without one the bin stays
                // Close.
                if (anim != null) {
                    anim.Play("Open", 0, 0f);
                    currentState = State.Open;
                    SoundsManager.PlaySound(SoundsName.bin_open);
                }
            }
        }

        public override void OnExit() {
            if (currentState != State.Close) {
                if (anim != null) {
                    anim.Play("Close", 0, 0f);
                    currentState = State.Close;
                    SoundsManager.PlaySound(SoundsName.bin_close);
                }
            }
        }

        public override void OnPut(EventSystem eventSystem) {
            Container container = eventSystem.gameObject.GetComponent<Container>();
            if (container != null && container.foodContainer != null) {
                foreach (BMIngredient ingredient in container.foodContainer.GetIngredients()) {
                    StatisticsManager.UseIngredient(ingredient.type);
                }

                // The charge is capped at the player's money: with 30 money and a price of 45, the
                // change is -30.
                float change = -Mathf.Min(BMGameplayManager.GetMoney(), container.foodContainer.GetPrice());
                // The price is read before OnUse runs, and foodContainer is checked again
                // afterward before the food is destroyed.
                container.OnUse();
                if (container.foodContainer != null)
                    Destroy(container.foodContainer.gameObject);
                SoundsManager.PlaySound(SoundsName.thrash_can);

                if (change != 0) {
                    // Rounded to whole money, e.g. -12.6 becomes -13.
                    int roundedChange = Mathf.RoundToInt(change);
                    BMGameplayManager.AddMoney(roundedChange);
                    MoneyChangeEffect.Instantiate(roundedChange, transform.position + Vector3.up);
                }

                Achievements.GetAchievement(AchievementType.Achi_6).AddValue(1);
                OnExit();
            }
        }
    }
}
