/*
 * Sauce station that refills when clicked. A click while not refilling and not available starts a
 * coroutine that shows the indicator, plays the refill sound, waits half a second, then fills at
 * one eighth of maxAmount per second until full. A click during a refill while available stops it
 * early. Dragging hides the animation object, and dropping or using shows it again with an updated
 * fill.
 */
using UnityEngine;
using System.Collections;

namespace GalleNo.FoodTruck {
    public class SauceCreator : CreatorLimited {
        public GameObject indicator;
        protected bool recovery = false;
        private Coroutine recoveryRoutine;

        public override void Awake() {
            base.Awake();
            if (indicator != null)
                indicator.SetActive(false);
        }

        public override void OnClick() {
            base.OnClick();
            if (recovery && available) {
                StopRecovery();
                return;
            }

            if (!recovery && !available) {
                recovery = true;
                recoveryRoutine = StartCoroutine(RecoveryUpdate());
            }
        }

        public override void OnDrag() {
            base.OnDrag();
            // While paused or unavailable, the animation object stays visible.
            if (BMGameplayManager.pause || !available)
                return;
            if (anim != null)
                anim.gameObject.SetActive(false);
        }

        public override void OnDrop() {
            base.OnDrop();
            if (anim != null) {
                anim.gameObject.SetActive(true);
                UpdateFillAmount();
            }
        }

        public override void OnUse() {
            if (anim != null) {
                anim.gameObject.SetActive(true);
                UpdateFillAmount();
            }
            base.OnUse();

            SoundsManager.PlaySound(SoundsName.add_sauce);

            if (amount < 1 && Tutorial.availableSauce)
                Tutorial.StartTutorial(Tutorial.Type.Sauce);
        }


        private IEnumerator RecoveryUpdate() {
            if (indicator != null)
                indicator.SetActive(true);

            SoundsManager.PlaySound(SoundsName.sauce_refill);

            yield return new WaitForSeconds(0.5f);

            WaitForEndOfFrame w = new WaitForEndOfFrame();
            while (amount < maxAmount && recovery) {
                yield return w;
                // From empty, a full refill takes eight seconds after the initial half-second
                // wait.
                amount += Time.deltaTime * maxAmount / 8;
                amount = Mathf.Clamp(amount, 0, maxAmount);
                UpdateFillAmount();
                if (indicator != null)
                    indicator.SetActive(amount < maxAmount);
            }

            // Fires onRecoverEvent and clears the refill state; no code in the coroutine follows
            // this call.
            StopRecovery();
        }

        private void StopRecovery() {
            // recoveryRoutine is assigned in OnClick before this can run, because RecoveryUpdate
            // yields on its half-second wait before reaching StopRecovery.
            StopCoroutine(recoveryRoutine);
            onRecoverEvent.Invoke();
            recovery = false;
            if (indicator != null)
                indicator.SetActive(false);
        }
    }
}
