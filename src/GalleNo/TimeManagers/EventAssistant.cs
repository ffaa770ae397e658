/**
 * With this code we can touch only one object in overlapped objects
 * 
 * We can prevent the conflict between objects in order to nearest object of our touch position
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalleNo.TimeManagers
{
    /// <summary>
    /// On each press, scans all registered EventSystem objects, picks the nearest eligible one, and
    /// forwards only to it. Drag and release then go to the same object until release.
    /// </summary>
    public class EventAssistant : InputSystem
    {
        /// <summary>
        /// Compared with a squared distance, so the reach is about 2.24 world units from an
        /// object's position.
        /// </summary>
        private const float SEARCH_DISTANCE = 5f;

        private EventSystem eventSystem;

        public sealed override void OnMouseDown ()
        {
            eventSystem = null;

            List<EventSystem> storedList = EventSystem.GetEventsList ();
            Vector3 touchPosition = EventSystem.GetTouchPosition ();
            float nearestDistance = 0;

            foreach (EventSystem checkEventSystem in storedList) {
                // Skips entries that are destroyed, inactive in the hierarchy, switched off
                // through SetActive, paused, or lacking a Collider2D.
                if (checkEventSystem == null ||
                    !checkEventSystem.gameObject.activeInHierarchy ||
                    !checkEventSystem.gameObject.activeSelf ||
                    !checkEventSystem.IsActive () ||
                    checkEventSystem.IsPaused () ||
                    checkEventSystem.GetCollider2D () == null) {
                    continue;
                }

                float currentDistance = (checkEventSystem.transform.position - touchPosition).sqrMagnitude;

                if (currentDistance > SEARCH_DISTANCE) {
                    continue;
                }

                // A value of 0 means no candidate yet. Ties keep the earlier entry in the list.
                if (nearestDistance <= 0 || nearestDistance > currentDistance) {
                    nearestDistance = currentDistance;
                    eventSystem = checkEventSystem;
                }
            }

            if (eventSystem != null) {
                eventSystem.OnMouseDown ();
            }
        }

        public sealed override void OnMouseDrag ()
        {
            if (eventSystem != null) {
                eventSystem.OnMouseDrag ();
            }
        }

        public sealed override void OnMouseUp ()
        {
            if (eventSystem != null) {
                eventSystem.OnMouseUp ();
                // Cleared on release, so later drags without a new press reach no object.
                eventSystem = null;
            }
        }

        /// <summary>
        /// Hover callbacks are left empty, so hovering over this object triggers nothing.
        /// </summary>
        public sealed override void OnMouseEnter ()
        {
        }

        public sealed override void OnMouseExit ()
        {
        }

        public sealed override void OnMouseOver ()
        {
        }
    }
}
