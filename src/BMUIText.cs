/*
 * Subclass of UIText that adds only the requirement of a Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    [RequireComponent(typeof(Text))]
    public class BMUIText : UIText
    {

    }
}
