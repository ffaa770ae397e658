/*
 * Shows unlocked-achievement notifications one at a time. Static ShowPopup forwards to the
 * instance set in Start, which pushes the achievement onto a stack unless popups are disabled. A
 * coroutine started in Start checks the stack at the end of each frame. For each entry it shows
 * the name, restarts the animation, plays a sound and keeps the popup visible for three seconds.
 * Calls made before Start runs, or while popups are disabled, are dropped.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace GalleNo.FoodTruck
{
    public class Achievement_popup : MonoBehaviour
    {
        public GameObject popup;
        public Text achiName;
        private static Achievement_popup instance;
        /// <summary>
        /// A stack, so when several are waiting the most recently pushed one is shown first.
        /// </summary>
        private Stack<Achievement> achiToShow;
        private static bool popupsEnabled = true;
        private const float showTime = 3f;
        private Animator popupAnimator;

        public void Start(){
            achiToShow = new Stack<Achievement>();
            popupAnimator = popup.GetComponent<Animator>();
            popup.SetActive(false);
            instance = this;
            StartCoroutine(showForTime(showTime));
        }

        public static void ShowPopup(Achievement achi){
            if (instance == null) {
                return;
            }
            instance.Show(achi);
        }

        private void Show(Achievement achi)
        {
            if (popupsEnabled)
            {
                achiToShow.Push(achi);
            }
        }
        
        IEnumerator showForTime(float _showTime)
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();     
                // Drains the stack completely; achievements pushed during a three-second wait are
                // shown in the same pass.
                while (achiToShow.Count>0)
                {
                    SetData(achiToShow.Pop());
                    popup.SetActive(true);
                    popupAnimator.Play("achi_popup", 0, 0f);
                    SoundsManager.PlaySound(SoundsName.achievement_unlocked);
                    yield return new WaitForSeconds(_showTime);
                    popup.SetActive(false);
                }           
            }
        }

        /// <summary>
        /// Passing true disables new popups; entries already on the stack still show.
        /// </summary>
        static internal void DisablePopups(bool shouldDisable)
        {
            popupsEnabled = !shouldDisable;
        }

        private void SetData(Achievement achi)
        {
            achiName.text = achi.Name;
        }
    }
}
