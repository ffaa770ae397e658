/*
 * Progress bar with a fill for the current value and a second image that previews a pending
 * upgrade. SetValue sets the value, and SetUpgrade sets a target that Update eases the preview
 * toward. Accept commits the upgrade: Update moves the amount from upgrade into value at a speed
 * equal to its size, so the transfer takes about one second while a particle sweeps the bar.
 * UpdateProgress maps value, upgrade and maxValue onto both images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMUpgradeBar : MonoBehaviour
    {
        public Image currentProgress;
        public Image upgradeProgress;
        public RectTransform particel_1;
        public float minUpgradeValue;
        public float value;
        public float maxValue = 1;
        public float destUpgrade;

        private float particlePos;
        private float upgrade;
        private RectTransform rect;
        private bool accept;
        private float destValue;
        private float speed;
        private float width;

        private void Start()
        {
            rect = upgradeProgress.gameObject.GetComponent<RectTransform>();
            // Width is read once; all preview positions and the particle's end point use it.
            width = rect.rect.width;
            
            if (particel_1 != null)
                particel_1.gameObject.SetActive(false);

            UpdateProgress();
        }

        private void Update()
        {
            if(accept)
            {
                float s = speed * Time.deltaTime;
                value += s;
                upgrade -= s;

                // Either condition ends the transfer, and value snaps to destValue to absorb the
                // last frame's overshoot.
                if (value >= destValue || upgrade <= 0)
                {
                    accept = false;
                    value = destValue;
                    upgrade = 0;
                }

                UpdateProgress();
            }

            if (!accept && destUpgrade != upgrade)
            {
                // The step grows with the gap, with a floor of 0.1: at maxValue 10 and a gap of 5,
                // distance is 0.5 and the step is 10 units per second.
                float distance = Mathf.Abs(destUpgrade - upgrade) / maxValue;
                upgrade = Lerp(upgrade, destUpgrade, Time.deltaTime * maxValue * (distance < 0.1f ? 0.1f : distance) * 2);
                
                // When the preview is being cleared, a remainder within minUpgradeValue snaps to
                // zero.
                if (destUpgrade == 0 && distance <= minUpgradeValue)
                {
                    upgrade = 0;
                }

                UpdateProgress();
            }

            if (particel_1 != null && particel_1.gameObject.activeSelf)
            {
                particlePos = BMApplicationData.Lerp(particlePos, width, Time.deltaTime * 200);
                particel_1.anchoredPosition = new Vector2(particlePos, 0);

                // The particle hides only once its position equals width exactly.
                if(particlePos == width)
                {
                    particel_1.gameObject.SetActive(false);
                }
            }
        }

        private void UpdateProgress()
        {
            float progress = (value / maxValue);

            currentProgress.fillAmount = progress;

            if (upgrade > 0 && progress < 1)
            {
                // The preview is clipped to the bar's end: maxValue 10, value 8 and upgrade 5 give
                // upgrade 2.
                if(progress + upgrade / maxValue > 1)
                {
                    upgrade = (1 - progress) * maxValue;
                }

                // The preview is never narrower than minUpgradeValue, so tiny upgrades stay
                // visible.
                float upgradeAmount = (upgrade / maxValue) < minUpgradeValue ? minUpgradeValue : (upgrade / maxValue);

                upgradeProgress.enabled = true;
                upgradeProgress.fillAmount = upgradeAmount;

                // Shift is (progress + amount - 1) * width: width 200, progress 0.5 and amount 0.2
                // give x = -60.
                rect.anchoredPosition = new Vector2(progress * width + upgradeAmount * width - width, rect.anchoredPosition.y);
            }
            else
            {
                upgradeProgress.enabled = false;
            }
        }

        public void SetValue(float value)
        {
            Debug.Log(value + "  " + maxValue);
            if (value > maxValue)
                value = maxValue;

            // Setting destValue as well leaves no transfer pending.
            this.value = value;
            this.destValue = value;
            UpdateProgress();
        }

        public void SetUpgrade(float value)
        {
            destUpgrade = value;
        }

        public void Accept()
        {
            // Any easing preview jumps to its target and any unfinished transfer completes before
            // the new one starts.
            if (destUpgrade != upgrade)
            {
                upgrade = destUpgrade;
            }

            if(this.value != this.destValue)
            {
                this.value = this.destValue;
            }

            accept = true;
            speed = upgrade;
            destValue = value + upgrade;

            // With no upgrade, speed 1 keeps the move nonzero; upgrade is already 0, so the
            // transfer ends on the next frame.
            if (speed == 0)
                speed = 1;

            if (destValue > maxValue)
                destValue = maxValue;

            if (particel_1 != null)
            {
                particlePos = 0;
                particel_1.gameObject.SetActive(true);
                particel_1.anchoredPosition = new Vector2(0, 0);
            }
        }

        public float GetDestValue()
        {
            return destValue;
        }

        /// <summary>
        /// Moves by a fixed step rather than a fraction, landing exactly on to: from 0 to 1 with
        /// step 0.3 gives 0.3, 0.6, 0.9, 1.
        /// </summary>
        private float Lerp(float from, float to, float time)
        {
            if (from + time < to)
            {
                return from + time;
            }
            else if (from - time > to)
            {
                return from - time;
            }
            return to;
        }
    }
}
