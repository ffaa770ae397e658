/*
 * Picks the ingredient sprite that matches the current upgrade levels of one or two ingredient
 * types.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    [System.Serializable]
    public class BMIngredientVersion : MonoBehaviour {
        [SerializeField, Range(1, 2)]
        public int size = 1;
        [HideInInspector, SerializeField]
        public BMIngredient.Type[] types = new BMIngredient.Type[2];
        [HideInInspector, SerializeField]
        public int[] typesSize = new int[2];
        [HideInInspector, SerializeField]
        public Sprite[] sprites = new Sprite[25];

        public SpriteRenderer spriteRenderer;

        private void Awake() {
            if (spriteRenderer == null) return;

            int id1 = 0;

            int id0 = Mathf.Clamp(BMIngredient.GetUpgrade(types[0]), 0, 4);
            if (size > 1) {
                id1 = Mathf.Clamp(BMIngredient.GetUpgrade(types[1]), 0, 4);
            }

            // Sprites form a 5 × 5 grid indexed as id0 + id1 × 5: levels 2 and 3 pick 2 + 15 = 17,
            // while with size 1 only the first five are used.
            spriteRenderer.sprite = sprites[id0 + (id1 * 5)];
        }
    }
}
