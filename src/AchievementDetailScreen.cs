/*
 * Shows one achievement as a row. SetData fills the icons, title, description, reward and claim
 * button from the achievement's state. A coroutine started in Start re-runs SetData once a second
 * whenever the achievement's value differs from the value cached at the last SetData. ClaimReward
 * pays coin rewards through UserCareer, marks the achievement claimed, redraws and then saves.
 * Until SetData has been called, both polling and claiming do nothing because they check for a
 * null achievement.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace GalleNo.FoodTruck
{
    public class AchievementDetailScreen : MonoBehaviour {

        public Image iconAchieved;
        public Image iconNormal;
        public Text title;
        public Text desc;
        public Text claimText;
        public Button claimButton;
        public Text rewardVal;
        public GameObject rewardObject;
        public GameObject completedObject;

        private Achievement achievement;
        float lastValue;

        public void Start()
        {
            StartCoroutine(WaitUpdate());
        }
               

        public void SetData(Achievement achi)
        {
            achievement = achi;
            bool completed = achi.IsCompleted();
            iconAchieved.gameObject.SetActive(completed);
            iconNormal.gameObject.SetActive(!completed);
            title.text = achi.Name;
            desc.text = achi.Description;
            rewardVal.text = achi.rewardValue.ToString("F0");
            // Every element is reset here and the branches below only override it, so a row
            // redrawn after a claim or a progress change does not keep the state of an earlier
            // call.
            rewardObject.SetActive(true);
            completedObject.SetActive(false);
            claimButton.interactable = false;
            if (completed)
            {            
                if (achi.IsRewardAvailable())
                {
                    claimText.text = BMLanguagePack.GetTranslatedString("TID_CLAIM");
                    claimButton.interactable = true;
                }
                else
                {
                    // Completed with no reward left to take: the reward area is swapped for the
                    // completed marker and the button stays disabled.
                    rewardObject.SetActive(false);
                    completedObject.SetActive(true);
                }
            }
            else
            {
                // Progress as whole numbers; "F0" rounds, so 3.4 of 10 shows "3/10" and 3.6 shows
                // "4/10".
                claimText.text = achi.GetValue().ToString("F0") + "/" + achi.targetValue.ToString("F0");
            }

            // Cached so WaitUpdate only redraws when the progress value actually moves.
            lastValue = achievement.GetValue();
        }

        public void ClaimReward()
        {
            if (achievement != null)
            {
                if (achievement.IsRewardAvailable())
                {
                    SoundsManager.PlaySound(SoundsName.menu1);
                    if (achievement.rewardType == RewardType.Coins)
                    {
                        UserCareer.Instance.AddMoney(achievement.rewardValue);
                    }
                    // Claim runs before the redraw so SetData reads the achievement in its claimed
                    // state, and Save comes last.
                    achievement.Claim();
                    SetData(achievement);
                    achievement.Save();
                }
            }
        }

        IEnumerator WaitUpdate()
        {
            // One WaitForSeconds instance is reused on every pass instead of a new one each loop.
            WaitForSeconds s = new WaitForSeconds(1);
            while (true)
            {
                if (achievement != null)
                {
                    // Exact float comparison, so any change at all, even a fractional one,
                    // triggers a redraw.
                    if (achievement.GetValue() != lastValue)
                    {
                        SetData(achievement);
                    }
                }
                yield return s;
            }
        }
    }
}
