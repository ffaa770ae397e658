/*
 * Shows a paged level-selection card that changes page by swipe or arrow buttons. Start picks the
 * page holding the last available level, or the level last played, and onEnable links the screen
 * chain and sets the arrows. Update turns fast single-touch drags into Swipe calls. Swipe clamps
 * the page, borrows a hidden copy of the card from a pool to animate the change, and reorders the
 * copies by layer. PlayLevel stores the chosen index in a static field, so returning to this
 * screen reopens the same page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
    public class BMSelectLevelScreen : UIScreen
    {
        /// <summary>
        /// Static, so it outlives scene loads; -1 means no level has been played yet, and Start
        /// then uses progression instead.
        /// </summary>
        private static int lastSelectedLevel = -1;

        public Sprite[] stars = new Sprite[4];

        /// <summary>
        /// Levels per card; pages are level index / levelsAmount, so this must be positive.
        /// </summary>
        public int levelsAmount;
        public Text titleText;
        public Sprite availableLevelBG;
        public Sprite unavailableLevelBG;
        public GameObject arrowLeft;
        public GameObject arrowRight;
        /// <summary>
        /// Template card that holds the current page; the pooled copies from CreateCard only carry
        /// the animation.
        /// </summary>
        public LevelSelectCard card;

        private int currentCard;
        /// <summary>
        /// Pool of card copies; each one is reused while it is inactive.
        /// </summary>
        private List<LevelSelectCard> cards = new List<LevelSelectCard>();
        /// <summary>
        /// True from touch start until a swipe fires, so one touch changes the page at most once.
        /// </summary>
        private bool swipe;
        private bool isTouch;
        private bool isSwitch;
        private Vector3 lastTouch;

        private void Awake()
        {
            if (!IsLoaded(BMScenesList.MenuBar))
                LoadSceneAdditive(BMScenesList.MenuBar);

            // One copy is made up front, so the first swipe finds an inactive card without
            // instantiating.
            CreateCard();
        }

        public void Start()
        {
            titleText.text = BMLanguagePack.GetTranslatedString("TID_SELECT_LEVEL");
            card.SetScreen(this);

            int id = 0;

            // Stops at the first unavailable level, so id is the last level before a gap;
            // available flags T,T,F,T give id 1, and if level 0 is unavailable id stays 0.
            for (int i = 0; i < BMUserCareer.levelInfo.Length; i++)
            {
                if (!BMUserCareer.levelInfo[i].available) break;

                id = i;
            }

            if (lastSelectedLevel >= 0)
                id = lastSelectedLevel;

            // Integer division gives the page: id 7 with 4 per page gives page 1, whose first
            // level is 4.
            currentCard = id / levelsAmount;
            card.ShowCard(currentCard * levelsAmount);
            onEnable();
        }

        public override void onEnable()
        {
            // Only the first activation records the previous screen as parent; later activations
            // keep it.
            if (parentScreen == null)
                parentScreen = currentScreen;

            currentScreen = this;

            BMMenuBar.SetBackType(BMMenuBar.BackType.Back);
            BMMenuBar.SetDelegateFunction(onBack);

            arrowLeft.SetActive(currentCard > 0);
            // The last page is level count / levelsAmount - 1 under integer division: 12 levels at
            // 4 per page show the right arrow on pages 0 and 1.
            arrowRight.SetActive(currentCard < BMUserCareer.levelInfo.Length / levelsAmount - 1);
        }

        public void Update()
        {
            if (isSwitch) return;

            // Exactly one touch counts; no touch or several touches reset tracking like a release.
            if (IsTouch())
            {
                if (!isTouch)
                {
                    isTouch = true;
                    swipe = true;
                    lastTouch = GetTouchPosition();
                }

                if (!swipe) return;

                Vector3 touchPosition = GetTouchPosition();
                // Last minus current, in pixels per second, so dragging left gives positive x: 30
                // px in 0.016 s gives 1875, above 1500, and calls Swipe(1).
                Vector3 velocity = (lastTouch - touchPosition) / Time.deltaTime;

                if (Mathf.Abs(velocity.x) > 1500 || Mathf.Abs(velocity.y) > 1500)
                {
                    // The dominant axis decides, so a fast downward drag also moves to the next
                    // page.
                    if (Mathf.Abs(velocity.x) > Mathf.Abs(velocity.y))
                    {
                        Swipe(velocity.x < 0 ? -1 : 1);
                    }
                    else
                    {
                        Swipe(velocity.y < 0 ? -1 : 1);
                    }
                }

                lastTouch = touchPosition;
            }
            else
            {
                swipe = false;
                isTouch = false;
            }
        }

        /// <summary>
        /// Clones the template under the same parent and keeps it hidden; the template must carry a
        /// LevelSelectCard.
        /// </summary>
        private LevelSelectCard CreateCard()
        {
            var newCard = Instantiate(card.gameObject);
            newCard.transform.SetParent(card.transform.parent, false);
            newCard.SetActive(false);

            var cardScript = newCard.GetComponent<LevelSelectCard>();

            cards.Add(cardScript);

            return cardScript;
        }

        /// <summary>
        /// Reuses the first inactive copy and grows the pool only when all copies are active.
        /// </summary>
        private LevelSelectCard GetCard()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (!cards[i].gameObject.activeSelf) return cards[i];
            }

            return CreateCard();
        }

        private void Swipe(int dir)
        {
            swipe = false;
            int old = currentCard;
            currentCard += dir < 0 ? -1 : 1;
            // At either end the clamp leaves currentCard equal to old, so no sound or animation
            // plays.
            currentCard = Mathf.Clamp(currentCard, 0, BMUserCareer.levelInfo.Length / levelsAmount - 1);

            if (currentCard != old)
            {
                SoundsManager.PlaySound(SoundsName.menu1);

                var cardScript = GetCard();
                cardScript.SetScreen(this);
                cardScript.gameObject.SetActive(true);

                // Going forward, the copy shows the old page and animates away while the template
                // jumps to the new page. Going back, the copy shows the new page and animates in,
                // and the template keeps the old page; PrevSwipe is what moves the template to a
                // given page.
                if (old < currentCard)
                {
                    cardScript.ShowCard(old * levelsAmount);
                    cardScript.AnimationNext();
                    card.ShowCard(currentCard * levelsAmount);
                }
                else
                {
                    cardScript.ShowCard(currentCard * levelsAmount);
                    cardScript.AnimationPrev();
                }

                SortCards();
            }

            arrowLeft.SetActive(currentCard > 0);
            arrowRight.SetActive(currentCard < BMUserCareer.levelInfo.Length / levelsAmount - 1);
        }

        /// <summary>
        /// Takes a page index, not a level index.
        /// </summary>
        public void PrevSwipe(int id)
        {
            card.ShowCard(id * levelsAmount);
        }

        /// <summary>
        /// The template goes to the back. Copies are sorted by ascending GetLayer and moved to the
        /// end in reverse order, so the lowest layer ends last and draws on top.
        /// </summary>
        private void SortCards()
        {
            card.transform.SetAsFirstSibling();

            cards.Sort(delegate (LevelSelectCard a, LevelSelectCard b)
            {
                return a.GetLayer().CompareTo(b.GetLayer());
            });

            for (int i = cards.Count - 1; i >= 0; i--)
            {
                cards[i].transform.SetAsLastSibling();
            }
        }

        private bool IsTouch()
        {
            return Input.touchCount == 1;
        }

        private Vector3 GetTouchPosition()
        {
            return Input.GetTouch(0).position;
        }

        public void NextCard()
        {
            Swipe(1);
        }

        public void PrevCard()
        {
            Swipe(-1);
        }

        /// <summary>
        /// id is zero-based; currentLevel stores it one-based.
        /// </summary>
        public void PlayLevel(int id)
        {
            lastSelectedLevel = id;
            BMUserCareer.currentLevel = (id + 1);
            SoundsManager.PlaySound(SoundsName.ui_button);
            SceneManager.LoadScene(BMScenesList.Loading);
        }

        public void onBack()
        {
            LoadScene(BMScenesList.MainMenu);
        }
    }
}
