/*
 * Limits what a plate accepts to requiredDishes, and falls back to BasicPlate when that list is
 * empty. OnEnter highlights the plate when the dragged food, merged with its contents through
 * PrepareTempIngredients, forms a menu dish that matches a required dish. The match is exact when
 * onlyIdentical is set and similar otherwise. OnPut runs the same check through
 * CombineSimilarDishes, and on success fires onPutEvent and calls OnUse on the source.
 */
using System.Collections.Generic;
using GalleNo.TimeManagers;
using UnityEngine;

namespace GalleNo.FoodTruck
{	
	public class Plate : BasicPlate
	{
		public bool onlyIdentical;
		public List<BMFoodContainer> requiredDishes;

		public override void OnPut (EventSystem eventSystem)
		{
			if (requiredDishes.Count > 0) {
				Container container = eventSystem.gameObject.GetComponent<Container> ();
				if (container != null && container.foodContainer != null && CombineSimilarDishes (container.foodContainer)) {
					// The bowl sound plays only on a container named "Plate" when the incoming
					// food has no Plate, Ketchup or Mustard ingredient.
					if (containerName != null && containerName == "Plate" && 
						!container.foodContainer.ExistsIngredients (BMIngredient.Type.Plate)) {
						if (!container.foodContainer.ExistsIngredients(BMIngredient.Type.Ketchup) &&
						    !container.foodContainer.ExistsIngredients(BMIngredient.Type.Mustard)) {
							SoundsManager.PlaySound (SoundsName.add_ingridient_to_bowl);
						}
					}
					onPutEvent.Invoke ();
					container.OnUse ();
				}
				// The highlight is turned off whether or not the food was combined.
				SetHighlight (false);
			} else {
				base.OnPut (eventSystem);
			}
		}

		public override void OnEnter ()
		{
			EventSystem eventSystem = EventSystem.GetDragEventSystem ();
			// Ignores a drag of this plate itself.
			if (BMGameplayManager.pause || eventSystem == null || eventSystem == this) {
				return;
			}
			Container container = eventSystem.gameObject.GetComponent<Container> ();
			if (container == null || container.foodContainer == null) {
				return;
			}
			PrepareTempIngredients (container.foodContainer);
			BMFoodContainer tempFoodContainer = BMFoodContainer.GetTempContainer (Container.tempIngredients);
			if (!BMMenuCard.GetInstance ().FindDish (tempFoodContainer)) {
				return;
			}
			foreach (BMFoodContainer dish in requiredDishes) {
				// && binds tighter than ||, so onlyIdentical chooses between the exact and the
				// similar comparison.
				if (dish != null && (onlyIdentical && dish.CompareIngredients (tempFoodContainer, true) ||
					    !onlyIdentical && dish.CompareSimilarIngredients (tempFoodContainer, true))) {
					SetHighlight (true);
					break;
				}
			}
		}

		/// <summary>
		/// Returns false for null food or when no required dish matches; otherwise it returns
		/// CreateDish's result for the merged ingredients.
		/// </summary>
		protected virtual bool CombineSimilarDishes (BMFoodContainer foodContainer)
		{
			if (foodContainer == null) {
				return false;
			}
			PrepareTempIngredients (foodContainer);
			BMFoodContainer cookingContainer = BMFoodContainer.GetTempContainer (Container.tempIngredients);
			foreach (BMFoodContainer dish in requiredDishes) {
				if (dish != null && (onlyIdentical && dish.CompareIngredients (cookingContainer, true) ||
					    !onlyIdentical && dish.CompareSimilarIngredients (cookingContainer, true))) {
					return CreateDish (cookingContainer);
				}
			}
			return false;
		}
	}
}
