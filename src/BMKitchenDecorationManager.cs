/*
 * Sets the kitchen scene's decoration sprites at load from the career's level group and decoration
 * upgrades, with each group of renderers sharing one sprite.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class BMKitchenDecorationManager: MonoBehaviour {
        public SpriteRenderer[] environmentRenderer;
        public Sprite[] environmentSprite;
        
        public SpriteRenderer[] chairsRenderer;
        public Sprite[] chairsSprite;

        public SpriteRenderer[] umbrellasRenderer;
        public Sprite[] umbrellasSprite;

        public SpriteRenderer[] fenceRenderer;
        public Sprite[] fenceSprite;

        public SpriteRenderer[] plantsRenderer;
        public Sprite[] plantsSprite;

        private void Awake() {
            // The environment uses the same level grouping as the gameplay music, level ID / 15
            // capped at 3.
            SetSprite(environmentRenderer, environmentSprite[Mathf.Min(BMUserCareer.GetCurrentLevelID() / 15, 3)]);
            // Each decoration's sprite array is indexed by that category's current upgrade level,
            // so it needs one sprite for every level that can be reached.
            SetSprite(chairsRenderer, chairsSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Chairs].GetCurrentLevel()]);
            SetSprite(umbrellasRenderer, umbrellasSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Umbrellas].GetCurrentLevel()]);
            SetSprite(fenceRenderer, fenceSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Fence].GetCurrentLevel()]);
            SetSprite(plantsRenderer, plantsSprite[BMUserCareer.decorationUpgrade[BMDecorationParam.Plants].GetCurrentLevel()]);
        }

        private void SetSprite(SpriteRenderer[] renderer, Sprite sprite) {
            foreach(SpriteRenderer sr in renderer) {
                sr.sprite = sprite;
            }
        }
    }
}
