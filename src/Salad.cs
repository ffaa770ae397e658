/*
 * Salad station prepared by wiping. While it is unavailable, each wipe adds to amount in
 * proportion to vertical movement, updates the fill, and drives the knife indicator animation and
 * the chopping loop sound. Once amount reaches maxAmount, it fires onRecoverEvent, marks itself
 * available and plays the end sound. Dropping stops the indicator and ends an interrupted chop
 * with the end sound. Using it when little is left can start the salad tutorial.
 */
using UnityEngine;

namespace GalleNo.FoodTruck {
    public class Salad : CreatorLimited {
        public GameObject knifeIndicator;
        public Animator knifeIndicatorAnim;
        AudioSource prepareSound;
        float prepareSpeed;
        bool prepareEndSound = false;

        public override void Awake() {
            base.Awake();
            knifeIndicator.SetActive(false);
            knifeIndicatorAnim.speed = 0;
            prepareSound = gameObject.GetComponent<AudioSource>();
            // Reuses an existing AudioSource or adds one, then copies the chopping sound's
            // settings into it, giving this station its own pausable loop.
            if (prepareSound == null)
                prepareSound = gameObject.AddComponent<AudioSource>();
            SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.salad_chopping), prepareSound);
        }

        public override void OnWipe(Vector3 direction) {
            // Already prepared, so wipes do nothing until it is used up again.
            if (available)
                return;

            // Frame-scaled vertical speed: a y of 0.5 at 60 fps adds 0.5 × 10 × (1/60) ≈ 0.083.
            float change = Mathf.Abs(direction.y) * 10 * Time.deltaTime;

            amount += change;
            amount = Mathf.Clamp(amount, 0, maxAmount);
            UpdateFillAmount();
            // Smoothed speed keeps the loop playing through short gaps in the wipe and pauses it
            // once the speed decays to 0.001 or below.
            prepareSpeed = Mathf.Lerp(prepareSpeed, change, Time.deltaTime * 10);
            // Knife animation speed moves halfway each call toward 100 times the step, capped at
            // 2.
            knifeIndicatorAnim.speed = Mathf.Lerp(knifeIndicatorAnim.speed, Mathf.Clamp(change * 100, 0, 2), 0.5f);

            if (prepareSpeed > 0.001f && amount < maxAmount) {
                if (prepareSound.isPlaying == false)
                    prepareSound.Play();
                // Marks a chop in progress so OnDrop knows to play the end sound.
                prepareEndSound = true;
            }
            else
                prepareSound.Pause();

            if (knifeIndicator != null)
                knifeIndicator.SetActive(amount < maxAmount);

            if (amount >= maxAmount) {
                onRecoverEvent.Invoke();
                available = true;
                prepareEndSound = false;
                SoundsManager.PlaySound(SoundsName.salad_chopping_end);
                prepareSound.Stop();
            }
        }

        public override void OnUse() {
            base.OnUse();
            if (amount < 1 && Tutorial.availableSalad)
                Tutorial.StartTutorial(Tutorial.Type.Salad);
        }

        public override void OnDrop() {
            base.OnDrop();
            if (knifeIndicator != null && knifeIndicator.activeSelf)
                knifeIndicator.SetActive(false);
            knifeIndicatorAnim.speed = 0;

            if (prepareEndSound) {
                prepareEndSound = false;
                SoundsManager.PlaySound(SoundsName.salad_chopping_end);
                prepareSound.Stop();
            }

            // During the salad tutorial, dropping with at least one unit ready counts as
            // recovered.
            if (amount >= 1 && Tutorial.IsActive() && Tutorial.GetTutorial() != null && Tutorial.GetTutorial().type == Tutorial.Type.Salad)
                onRecoverEvent.Invoke();
        }


        public override void OnGrabSound() {
            SoundsManager.PlaySound(SoundsName.grab_ingridients);
        }
    }
}
