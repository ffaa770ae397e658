/*
 * Destroys its object once the Animator's current layer-0 state, as read at Start, has run for its
 * length.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class AnimationAutoDestroy : MonoBehaviour {
        void Start() {
            Animator anim = GetComponent<Animator>();
            Destroy(gameObject, anim.GetCurrentAnimatorStateInfo(0).length);
        }
    }
}
