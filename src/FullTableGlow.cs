/*
 * At Start, places the two glow objects at the left and right screen edges in world space, keeping
 * this object's y and z.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class FullTableGlow : MonoBehaviour {
        public GameObject leftGlow;
        public GameObject rightGlow;

        void Start() {
            leftGlow.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x, transform.position.y, transform.position.z);
            // pixelRect.max.x times Vector3.right gives the screen point on the right edge at the
            // bottom row.
            rightGlow.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Camera.main.pixelRect.max.x * Vector3.right).x, transform.position.y, transform.position.z);
        }
    }
}
