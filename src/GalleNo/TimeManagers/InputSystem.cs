/*
 * Declares Unity's mouse message methods as public virtual no-ops. Subclasses override them, and
 * other code can call them directly, as EventAssistant does when forwarding to EventSystem.
 */
using UnityEngine;


namespace GalleNo.TimeManagers
{
    public abstract class InputSystem : MonoBehaviour
    {
        #region Unity

        public virtual void OnMouseDown ()
        {
        }

        public virtual void OnMouseDrag ()
        {
        }

        public virtual void OnMouseEnter ()
        {
        }

        public virtual void OnMouseExit ()
        {
        }

        public virtual void OnMouseOver ()
        {
        }

        public virtual void OnMouseUp ()
        {
        }

        #endregion // Unity
    }
}
