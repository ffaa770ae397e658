/*
 * Runs one level button in the level select grid. InitLevel sets the button's ID, number,
 * background and star sprite, whether it is visible, and whether it can be pressed; visible
 * buttons also play their appear animation. Play passes the stored ID to the screen set through
 * SetScreen.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMSelectLevelItem : MonoBehaviour
    {
        public Text levelNumber;
        public Image background;
        public Image stars;
        public Button button;
        public Animator anim;

        private int id = 0;
        private BMSelectLevelScreen screen;

        public void SetScreen(BMSelectLevelScreen screen)
        {
            this.screen = screen;
        }

        public void InitLevel(int id, Sprite background, Sprite stars, bool available, bool visible)
        {
            this.id = id;
            gameObject.SetActive(visible);
            // The displayed number is the ID plus one, and the number is hidden for locked levels.
            levelNumber.text = "" + (id + 1);
            levelNumber.gameObject.SetActive(available);

            this.background.sprite = background;
            this.stars.sprite = stars;
            // A null star sprite hides the star image entirely.
            this.stars.gameObject.SetActive(stars != null);

            button.interactable = available;

            // The appear animation plays from its start only for visible items and only when an
            // Animator is assigned.
            if (anim != null &&
                visible)
            {
                anim.Play("Awake", 0, 0);
            }

        }

        public void Hide()
        {
            if (anim != null)
            {
                anim.Play("Hide", 0, 0);
            }
        }

        public void Play()
        {
            // Does nothing until SetScreen has been called.
            if (screen != null)
            {
                screen.PlayLevel(id);
            }
        }
    }
}
