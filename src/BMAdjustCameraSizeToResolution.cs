/*
 * Awake picks the main camera's orthographic size from its aspect ratio in four bands, from 7.3
 * down to 5.8, with wider screens getting smaller sizes. Aspects below 1.25 or above 1.95 keep the
 * size set in the scene.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
[AddComponentMenu("GalleNo/Food Truck Chef/General/Adjust Camera Size To Resolution")]
public class BMAdjustCameraSizeToResolution : MonoBehaviour {

	public void Awake(){
        if (Camera.main.aspect >= 1.25f && Camera.main.aspect <= 1.4f)
        {
            Camera.main.orthographicSize = 7.3f;
        }
        else if (Camera.main.aspect > 1.4f && Camera.main.aspect <= 1.56f)
        {
            Camera.main.orthographicSize = 6.6f;
        }
        else if (Camera.main.aspect > 1.56f && Camera.main.aspect <= 1.7f)
        {
            Camera.main.orthographicSize = 6.1f;
        }
        else if (Camera.main.aspect > 1.7f && Camera.main.aspect <= 1.95f)
        {
            Camera.main.orthographicSize = 5.8f;
        }
    }
}
}
