/*
 * Plate that shows warming. Putting food on it plays the Active animation and turns on the smoke
 * and glow. Using it plays Inactive and turns them off once the plate holds no food. The effects
 * start off in Awake.
 */
using UnityEngine;
using GalleNo.TimeManagers;
using DG.Tweening;

namespace GalleNo.FoodTruck {
    public class Warmer : Plate {
        public Animator anim;
        public ParticleSystem smokeWhite;
        public GameObject glowEffect;

        public override void Awake() {
            base.Awake();
            SetEffect(false);
        }

        public override void OnPut(EventSystem eventSystem) {
            base.OnPut(eventSystem);
            // Checked after base.OnPut, so the effects start only if food is then on the plate.
            if (foodContainer != null) {
                if (anim != null)
                    anim.Play("Active", 0, 0f);
                SetEffect(true);
            }
        }

        public override void OnUse() {
            base.OnUse();
            if (foodContainer == null) {
                if (anim != null)
                    anim.Play("Inactive", 0, 0f);
                SetEffect(false);
            }
        }

        /// <summary>
        /// Each effect is optional; unassigned ones are skipped.
        /// </summary>
        private void SetEffect(bool active) {
            if (smokeWhite != null)
                smokeWhite.gameObject.SetActive(active);
            if (glowEffect != null)
                glowEffect.SetActive(active);
        }
    }
}
