/*
 * Badge that counts achievements that are completed and still have a reward available. It polls
 * every five seconds, shows the count, and hides itself when the count is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GalleNo.FoodTruck {
    public class UnclaimedAchiCounter : MonoBehaviour {
        public GameObject content;
        public Text counterTxt;

        const float pollDelay = 1;

        void Start() {
            // The argument 5 sets the delay; inside UpdateCounter the parameter hides the class
            // constant of 1.
            StartCoroutine(UpdateCounter(5));
        }

        IEnumerator UpdateCounter(float pollDelay) {
            WaitForSeconds delayYield = new WaitForSeconds(pollDelay);
            while (true) {
                int count = Achievements.GetAchievements().Count(x => x.IsCompleted() && x.IsRewardAvailable());
                content.SetActive(count > 0);
                counterTxt.text = count.ToString();
                yield return delayYield;
            }
        }
    }
}
