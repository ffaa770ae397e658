using UnityEngine;

namespace GalleNo.FoodTruck
{
    /// <summary>
    /// Helper script used to replace speed of animation 
    /// 1./ we have created an animator variable named "speedMultiplier"
    /// 2./ Since Unity doesn't multiplay the  animator speed and the animation speed, we have call it in every frame
    /// 
    /// </summary>
    [ExecuteInEditMode]
    public class AnimSpeedHelper : MonoBehaviour
    {
        public float speed = 1;

        /// <summary>
        /// Also runs in edit mode, so the value is applied in the editor. Needs an Animator on the
        /// same object with a float parameter named "speedMultiplier".
        /// </summary>
        public void Update()
        {
            GetComponent<Animator>().SetFloat("speedMultiplier", speed);
        }
    }
}
