/*
 * One page of the level select screen, holding a fixed number of level slots and a page dot row.
 * ShowCard fills the slots starting at a level index and works out the page number, stored in
 * layer. Prev and next page animations pick one of three variants at random. When a prev animation
 * has played, EventHide asks the screen for the swipe to the previous page, then hides the card.
 * SetScreen must run before ShowCard, because ShowCard reads the screen's sprites and the dot
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class LevelSelectCard : MonoBehaviour
	{
		public Animator anim;
		public BMSelectLevelItem[] items;
		public GameObject dotsRoot;
		public Sprite[] dotSprites;

		public Image background;
		public Sprite[] enviro;

		private BMSelectLevelScreen screen;
		private List<Image> dots;

		// animation control
		private bool isPrev = false;
		private int layer;

		public void SetScreen(BMSelectLevelScreen screen)
		{
			this.screen = screen;

			for (int i = 0; i < items.Length; i++)
				items[i].SetScreen(screen);

			// Collects the page dots. Children of dotsRoot without an Image are skipped.
			dots = new List<Image>(dotsRoot.transform.childCount);
			for (int i = 0; i < dotsRoot.transform.childCount; i++)
			{
				Image dot = dotsRoot.transform.GetChild(i).gameObject.GetComponent<Image>();
				if (dot != null)
				{
					dots.Add(dot);
				}
			}
		}

		public void ShowCard(int firstLevel)
		{
			// show items
			layer = firstLevel / items.Length;
			for (int i = 0; i < items.Length; i++)
			{
				int id = firstLevel + i;
				// Indexes past the last level get a null entry and fill a hidden-style slot.
				BMLevelInfo levelInfo = id >= BMUserCareer.levelInfo.Length ? null : BMUserCareer.levelInfo[id];
				if (levelInfo != null)
				{
					if (levelInfo.available)
					{				
						// The star sprite is picked by the player's star count for the level.
						items[i].InitLevel(id, screen.availableLevelBG, screen.stars[levelInfo.userStars], true, true);
					}
					else
					{
						items[i].InitLevel(id, screen.unavailableLevelBG, screen.stars[0], false, true);
					}
				}
				else
				{
					items[i].InitLevel(id, screen.unavailableLevelBG, screen.stars[0], false, false);
				}

				items[i].SetScreen(screen);
			}

			for (int i = 0; i < dots.Count; i++)
				dots[i].sprite = layer == i ? dotSprites[1] : dotSprites[0];

			// The page background is clamped to the last sprite for pages beyond the enviro list.
			background.sprite = enviro[Mathf.Clamp(layer, 0, enviro.Length - 1)];
		}

		#region ANIMATIONS

		public void EventHide()
		{
			// Calls PrevSwipe only when AnimationPrev was the last animation played.
			if (isPrev && screen != null)
				screen.PrevSwipe(layer);
			
			isPrev = false;
			gameObject.SetActive(false);
		}

		public void AnimationNext()
		{
			// Picks variant 1 to 3 of the named animation.
			int r = Random.Range(0, 3);
			if (anim != null)
				anim.Play("Next_" + (r + 1), 0, 0f);
		}

		public void AnimationPrev()
		{
			int r = Random.Range(0, 3);
			if (anim != null)
				anim.Play("Prev_" + (r + 1), 0, 0f);
			isPrev = true;
		}

		public int GetLayer()
		{
			return layer;
		}

		#endregion
	}
}
