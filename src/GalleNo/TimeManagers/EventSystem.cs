/*
 * Turns Unity's raw mouse callbacks into higher-level hooks for each touchable object: click,
 * double click, drag, hold, move, wipe, mix, swipe, drop, and put for drag-and-drop. Every
 * instance registers itself in a static list in Awake. Static fields track the object being
 * dragged and the one currently under it, so releasing a drag calls OnPut on the object below. An
 * inactive instance still tracks press and drag state but fires no hooks. Pause is only stored
 * here for other code to read. Init clears the registry, so it must run before the scene's objects
 * Awake or they drop out of it.
 */
using System.Collections.Generic;
using UnityEngine;


namespace GalleNo.TimeManagers
{
    public abstract class EventSystem : InputSystem
    {
        #region Properties

        public const int HOLD_LAYER = 500;
        public const float MOVE_SPEED = 30;
        private const float DOUBLE_CLICK_DELAY = 0.8f;
        private const float SWIPE_DELAY = 0.8f;
        private const float DEFAULT_DPI = 100f;

        /// <summary>
        /// Entries are only removed by Init, so destroyed objects can stay in the list as null.
        /// </summary>
        private static List<EventSystem> eventsList = new List<EventSystem> ();

        /// <summary>
        /// An optional camera override. When it is null, GetCamera falls back to Camera.main.
        /// </summary>
        private static Camera mainCamera;

        /// <summary>
        /// The object pressed last and not yet released. belowEventSystem is the object the pointer
        /// entered during that drag.
        /// </summary>
        private static EventSystem dragEventSystem;
        private static EventSystem belowEventSystem;

        private Collider2D coll2D;
        private static Vector3 touchPosition;

        private bool active = true;
        protected bool pause;
        /// <summary>
        /// The time of the last single press. It is reset to 0 after a double click so a third
        /// quick press is not another double click.
        /// </summary>
        private float clickTime;
        private float holdTime;

        /// <summary>
        /// The screen position from the previous drag frame, used to compute the wipe delta.
        /// </summary>
        private Vector3 wipePoint;

        /// <summary>
        /// A trailing point kept within half an inch of the touch on each axis. The angle from it
        /// to the touch drives OnMix, and mixAngle is -1 until the first drag frame.
        /// </summary>
        private Vector3 mixPoint;
        private float mixAngle;
        private bool isClicked;
        private UnityEngine.Events.UnityEvent onClickEvent = new UnityEngine.Events.UnityEvent ();

        #endregion // Properties

        #region Unity

        public virtual void Awake ()
        {
            eventsList.Add (this);
            coll2D = gameObject.GetComponent<Collider2D> ();
        }

        /// <summary>
        /// Presses at 1.0 s and 1.5 s form a double click because 1.5 &lt; 1.8, and clickTime
        /// becomes 0. A third press at 1.9 s counts as a single click.
        /// </summary>
        public sealed override void OnMouseDown ()
        {
            isClicked = true;
            float realTime = Time.realtimeSinceStartup;
            holdTime = realTime;

            if (active) {
                OnClick ();
                onClickEvent.Invoke ();
            }

            if (realTime < clickTime + DOUBLE_CLICK_DELAY) {
                if (active) {
                    OnDoubleClick ();
                }
                clickTime = 0;
            } else {
                clickTime = realTime;
            }

            if (active) {
                OnDrag ();
            }
            // Set even when the object is inactive, so it can still be put onto another object on
            // release.
            dragEventSystem = this;
            mixPoint = wipePoint = GetTouch ();
            mixAngle = -1;
        }

        public sealed override void OnMouseDrag ()
        {
            if (!isClicked) {
                return;
            }

            if (active) {
                OnHold (Time.realtimeSinceStartup - holdTime);
            }

            Vector3 touchPos = GetTouch ();
            Vector3 worldPos = GetCamera().ScreenToWorldPoint (touchPos);
            worldPos.z = 0;

            if (active) {
                OnMove (worldPos);
            }

            // The wipe is the per-frame delta in screen pixels, divided by the dpi to give inches.
            Vector3 wipeDir = touchPos - wipePoint;
            wipeDir.z = 0;
            if (active) {
                OnWipe (wipeDir / GetDpi ());
            }
            wipePoint = touchPos;

            float halfDpi = GetDpi () * 0.5f;
            // With a dpi of 100 the limit is 50. A mixPoint.x of 0 and a touch at 80 pull
            // mixPoint.x to 30, so the trailing point follows within half an inch.
            if (Mathf.Abs (mixPoint.x - touchPos.x) > halfDpi) {
                mixPoint.x = touchPos.x + (touchPos.x > mixPoint.x ? -halfDpi : halfDpi);
            }
            if (Mathf.Abs (mixPoint.y - touchPos.y) > halfDpi) {
                mixPoint.y = touchPos.y + (touchPos.y > mixPoint.y ? -halfDpi : halfDpi);
            }
            mixPoint.z = touchPos.z;

            // Gives the direction from the trailing point to the touch as 0 to 360 degrees.
            // Circular finger motion turns this into a steady stream of angle steps.
            float touchAngle = ToAngle (touchPos - mixPoint);
            if (mixAngle < 0) {
                mixAngle = touchAngle;
            }
            if (active) {
                // For example, mixAngle 350 and touchAngle 10 give 340, which wraps to -20, so
                // each step stays in the range -180 to 180.
                OnMix (AngleDistance (mixAngle, touchAngle));
            }
            mixAngle = touchAngle;
        }

        /// <summary>
        /// Cancels any pending removal of the previous object below and, while something is
        /// dragged, makes this the object below.
        /// </summary>
        public sealed override void OnMouseEnter ()
        {
            if (belowEventSystem != null) {
                belowEventSystem.CancelInvoke ("RemoveBelowEventSystem");
                belowEventSystem = null;
            }

            if (dragEventSystem != null) {
                belowEventSystem = this;
            }

            if (active) {
                OnEnter ();
            }
        }

        public sealed override void OnMouseExit ()
        {
            if (active) {
                OnExit ();
            }

            if (belowEventSystem != null && belowEventSystem == this) {
                // The object below is kept for 2 seconds after the pointer leaves, so a release
                // shortly after still puts onto it.
                Invoke ("RemoveBelowEventSystem", 2f);
            }
        }

        private void RemoveBelowEventSystem ()
        {
            if (belowEventSystem != null && belowEventSystem == this) {
                belowEventSystem = null;
            }
        }

        public sealed override void OnMouseOver ()
        {
            if (active) {
                OnOver ();
            }
        }

        public sealed override void OnMouseUp ()
        {
            if (!isClicked) {
                return;
            }

            // A swipe is reported only for releases within 0.8 s of the press. Its vector runs
            // from the object's screen position to the touch, in inches.
            if (Time.realtimeSinceStartup < holdTime + SWIPE_DELAY) {
                Vector3 diff = GetTouch () - GetCamera().WorldToScreenPoint (transform.position);
                diff.z = 0;
                if (active) {
                    OnSwipe (diff / GetDpi ());
                }
            }

            if (dragEventSystem == this) {
                if (belowEventSystem != null && belowEventSystem.active) {
                    belowEventSystem.OnPut (this);
                }
                dragEventSystem = null;
            }

            if (active) {
                OnDrop ();
            }
            // Clearing isClicked makes later drag or release calls without a new press return
            // early.
            holdTime = 0;
            isClicked = false;
        }

        #endregion // Unity

        #region Static

        public static void Init ()
        {
            eventsList.Clear ();
        }

        public static void SetActiveAll (bool active)
        {
            for (int i = 0, count = eventsList.Count; i < count; ++i) {
                eventsList [i].SetActive (active);
            }
        }

        public static void SetPauseAll (bool pause)
        {
            for (int i = 0, count = eventsList.Count; i < count; ++i) {
                eventsList [i].SetPause (pause);
            }
        }

        public static List<EventSystem> GetEventsList ()
        {
            return eventsList;
        }

        public static EventSystem GetDragEventSystem ()
        {
            return dragEventSystem;
        }

        /// <summary>
        /// Uses the first touch if there is one, otherwise the mouse, in screen coordinates.
        /// </summary>
        private static Vector3 GetTouch ()
        {
            if (Input.touchCount > 0) {
                return Input.GetTouch (0).position;
            }
            return Input.mousePosition;
        }

        public static Vector3 GetTouchPosition ()
        {
            touchPosition = GetCamera().ScreenToWorldPoint (GetTouch ());
            touchPosition.z = 0;
            return touchPosition;
        }

        #endregion // Static

        #region Methods

        private float ToAngle (Vector3 direction)
        {
            // Vector3.Angle is unsigned from 0 to 180, so negative-y directions are mirrored. For
            // example, (0,-1) gives 270.
            float angle = Vector3.Angle (Vector3.right, direction);
            if (direction.y >= 0) {
                return angle;
            }
            return 360 - angle;
        }

        private float AngleDistance (float a, float b)
        {
            float distance = a - b;
            if (distance >= 0) {
                return distance > 180 ? distance - 360 : distance;
            } else {
                return distance < -180 ? distance + 360 : distance;
            }
        }

        /// <summary>
        /// Screen.dpi reports 0 when the device does not know its dpi, so 100 is used instead.
        /// </summary>
        private float GetDpi ()
        {
            if (Screen.dpi <= 0) {
                return DEFAULT_DPI;
            }
            return Screen.dpi;
        }

        public static Camera GetCamera ()
        {
            if (mainCamera != null) {
                return mainCamera;
            }
            return Camera.main;
        }

        public static void SetCamera (Camera camera)
        {
            mainCamera = camera;
        }

        /// <summary>
        /// Drops the current press without firing any hooks. Later drag and release calls return
        /// early because isClicked is false.
        /// </summary>
        public void StopEventSystem ()
        {
            if (dragEventSystem == this) {
                dragEventSystem = null;
                belowEventSystem = null;
            }
            isClicked = false;
        }

        /// <summary>
        /// Forces a release of the dragged object. The object below is cleared first so no OnPut
        /// fires.
        /// </summary>
        public static void ClearEventSystem ()
        {
            if (dragEventSystem != null) {
                belowEventSystem = null;
                dragEventSystem.OnMouseUp ();
                dragEventSystem = null;
            }
        }

        public void SetActive (bool active)
        {
            this.active = active;
        }

        public void SetPause (bool pause)
        {
            this.pause = pause;
        }

        public bool IsActive ()
        {
            return active;
        }

        public bool IsPaused ()
        {
            return pause;
        }

        public Collider2D GetCollider2D ()
        {
            return coll2D;
        }

        public virtual void RemoveAllListeners ()
        {
            onClickEvent.RemoveAllListeners ();
        }

        #endregion // Methods

        #region Listeners

        public UnityEngine.Events.UnityEvent GetOnClickEvent ()
        {
            return onClickEvent;
        }

        public virtual void OnEnter ()
        {
        }

        public virtual void OnExit ()
        {
        }

        public virtual void OnOver ()
        {
        }

        public virtual void OnClick ()
        {
        }

        public virtual void OnDoubleClick ()
        {
        }

        public virtual void OnDrag ()
        {
        }

        public virtual void OnDrop ()
        {
        }

        public virtual void OnPut (EventSystem eventSystem)
        {
        }

        public virtual void OnHold (float holdTime)
        {
        }

        public virtual void OnMove (Vector3 worldPosition)
        {
        }

        public virtual void OnSwipe (Vector3 direction)
        {
        }

        public virtual void OnWipe (Vector3 direction)
        {
        }

        public virtual void OnMix (float value)
        {
        }

        #endregion // Listeners
    }
}
