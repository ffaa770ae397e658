/*
 * Wraps the Toggle required on the same object and forwards each of its value changes to
 * OnToggleChanged, which subclasses override along with UpdateItem; both are empty here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo
{
    [RequireComponent(typeof(Toggle))]
    public class ShopScrollItem : MonoBehaviour
    {
        protected Toggle toggle;

        // Use this for initialization
        public virtual void Awake()
        {
            toggle = gameObject.GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(value =>
            {
                OnToggleChanged(value);
            });
        }

        public virtual void OnToggleChanged(bool value)
        {

        }

        public virtual void UpdateItem()
        {

        }

        /// <summary>
        /// Returns null until Awake has run.
        /// </summary>
        public Toggle GetToggle()
        {
            return toggle;
        }
    }
}
