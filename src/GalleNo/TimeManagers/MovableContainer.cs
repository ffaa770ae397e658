/*
 * After a drop, Update moves the held food back toward ownerPosition each frame, then
 * ResetDishPosition snaps it into place and restores its scale and sorting layer. ownerPosition is
 * not assigned in this class, so a subclass has to set it.
 */
using UnityEngine;
using GalleNo.FoodTruck;


namespace GalleNo.TimeManagers
{
    public class MovableContainer : Container
    {
        protected Vector3 ownerPosition;
        protected Vector3 moveDirection;
        protected bool moveActive;

        public override void OnDrop ()
        {
            if (foodContainer != null) {
                // A zero offset means the food is already home, so no return movement starts.
                moveDirection = ownerPosition - foodContainer.transform.position;
                if (moveDirection.x != 0 || moveDirection.y != 0) {
                    moveDirection.Normalize ();
                    // Only the magnitudes are kept as per-axis speed factors, so an offset of
                    // (3,-4) becomes (0.6,0.8). The Lerp target supplies the direction.
                    moveDirection.x = Mathf.Abs (moveDirection.x);
                    moveDirection.y = Mathf.Abs (moveDirection.y);
                    moveActive = true;
                }
            }
        }

        public virtual void Update ()
        {
            if (moveActive && foodContainer != null) {
                Vector3 position = foodContainer.transform.position;
                position.x = QuamelixUtility.Lerp (position.x, ownerPosition.x, moveDirection.x * MOVE_SPEED * Time.deltaTime);
                position.y = QuamelixUtility.Lerp (position.y, ownerPosition.y, moveDirection.y * MOVE_SPEED * Time.deltaTime);
                position.z = ownerPosition.z;
                foodContainer.transform.position = position;

                // This is an exact comparison, so the movement stops only when both axes land
                // exactly on ownerPosition.
                if (position == ownerPosition) {
                    moveActive = false;
                    ResetDishPosition ();
                }
            }
        }

        /// <summary>
        /// Also called directly to skip the movement. The scale matches the unhighlighted size that
        /// SetHighlight uses.
        /// </summary>
        protected virtual void ResetDishPosition ()
        {
            if (foodContainer == null) {
                return;
            }
            moveActive = false;
            foodContainer.transform.position = ownerPosition;
            foodContainer.transform.localScale = Vector3.one * scale * foodContainer.GetScale ();
            foodContainer.SetSortingLayer (layer);
        }
    }
}
