/*
 * Scales a sprite's transform either to a target size in world units or directly by a factor;
 * keepProportions makes the scale uniform, driven by scale.x alone.
 */
using UnityEngine;

namespace GalleNo {
    [RequireComponent(typeof(SpriteRenderer)), DisallowMultipleComponent]
    public class SpriteSize : MonoBehaviour {

        public bool keepProportions = true;
        public Vector2 scale = Vector2.one;

        public void SetWorldSize() {
            SpriteRenderer renderer = gameObject.GetComponent<SpriteRenderer>();
            if (renderer != null && renderer.sprite != null) {
                Sprite sprite = renderer.sprite;
                // Native size in world units: a 200×100 px sprite at 100 pixels per unit is 2×1.
                Vector2 sSize = new Vector2(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit);

                if (keepProportions) {
                    float max = Mathf.Max(sSize.x, sSize.y);
                    // The uniform factor fits the longer side to scale.x, so that 2×1 sprite with
                    // scale.x of 1 gets 0.5 and shows as 1×0.5.
                    transform.localScale = new Vector3(scale.x / max, scale.x / max, 1);
                } else {
                    transform.localScale = new Vector3(scale.x / sSize.x, scale.y / sSize.y, 1);
                }
            }
        }

        /// <summary>
        /// Uses scale as the local scale directly, with no regard to the sprite's size.
        /// </summary>
        public void SetSpriteSize() {
            if (keepProportions) {
                transform.localScale = new Vector3(scale.x, scale.x, 1);
            } else {
                transform.localScale = new Vector3(scale.x, scale.y, 1);
            }
        }
    }
}
