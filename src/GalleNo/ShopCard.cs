/*
 * Holds a ShopScrollItem handed in through SetItem; subclasses can override Reset, which is empty
 * here.
 */
using UnityEngine;

namespace GalleNo
{
    public class ShopCard : MonoBehaviour
    {
        protected ShopScrollItem item;

        public void SetItem(ShopScrollItem item)
        {
            this.item = item;
        }

        public virtual void Reset()
        {

        }
    }
}
