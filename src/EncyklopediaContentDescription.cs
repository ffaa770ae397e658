/*
 * Fills one encyclopedia entry with a dish picture and its ingredient slots. Locked items are
 * dimmed and get a lock icon. The ingredients are sorted by the unlock level of the equipment they
 * need, so the slots follow the unlock order. Plus signs appear only between filled slots.
 * InitDescription returns the component so calls can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GalleNo.FoodTruck
{
	public class EncyklopediaContentDescription : MonoBehaviour
	{
		public List<Image> ingredientBG;
		public List<Text> plusSigns;

		public List<Image> ingredientImages;
		public List<Image> ingredientLocks;

		public Image dishImage;
		public Image dishLock;

		public GameObject newRibbon;

		/// <summary>
		/// Alpha given to locked dish and ingredient images.
		/// </summary>
		private const float disabledIngAlpha = 0.4f;

		public EncyklopediaContentDescription InitDescription(BMFoodContainer dish, List<BMFoodContainer> ingredients)
		{
			// Only the first entry of each container's ingredient list decides which equipment,
			// and so which unlock level, sets its sort position.
			ingredients = ingredients.OrderBy(x => BMUserCareer.equipment[BMIngredient.equipmentType[(int)x.GetIngredients()[0].type]].GetUnlockLevel()).ToList();

			SetDishImage(dish);

			for (int i = 0; i < ingredientImages.Count; i++)
			{
				if (ingredients.Count > i)
				{
					ingredientImages[i].sprite = ingredients[i].GetComponent<SpriteRenderer>().sprite;
					// An ingredient also counts as unlocked when its equipment is in the list of
					// new unlocks, so newly gained items are shown without a lock.
					if (BMIngredient.IsAvailable(ingredients[i].GetIngredients()[0].type) || BMUserCareer.newUnlockList.Contains(BMIngredient.equipmentType[(int)ingredients[i].GetIngredients()[0].type]))
					{
						ingredientLocks[i].enabled = false;
					}
					else
					{
						DisableIngredient(i);
					}
				}
				else
				{
					// Slots past the ingredient count hide their background, image and lock.
					DisableIngredientSpace(i);
				}

				if (plusSigns.Count > i)
				{
					// Plus sign i sits between slot i and slot i+1. With 3 ingredients, signs 0
					// and 1 are shown and sign 2 is hidden.
					if (ingredients.Count > i + 1)
					{
						plusSigns[i].enabled = true;
					}
					else
					{
						plusSigns[i].enabled = false;
					}
				}
			}

			return this;
		}

		public void ShowNewVisuals(bool shouldShow)
		{
			newRibbon.SetActive(shouldShow);
		}

		private void SetDishImage(BMFoodContainer dish)
		{
			dishImage.sprite = dish.GetComponent<SpriteRenderer>().sprite;
			if (!dish.isUnlocked)
			{
				DisableDishImage();
			}
			else
			{
				dishLock.enabled = false;
			}
		}

		private void DisableDishImage()
		{
			dishLock.enabled = true;
			Color loadedColor = dishImage.color;
			loadedColor.a = disabledIngAlpha;
			dishImage.color = loadedColor;
		}

		private void DisableIngredientSpace(int i)
		{
			ingredientBG[i].enabled = false;
			ingredientImages[i].enabled = false;
			ingredientLocks[i].enabled = false;
		}

		private void DisableIngredient(int i)
		{
			ingredientLocks[i].enabled = true;

			Color loadedColor = ingredientImages[i].color;
			loadedColor.a = disabledIngAlpha;
			ingredientImages[i].color = loadedColor;
		}
	}
}
