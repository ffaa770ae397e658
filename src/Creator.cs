/*
 * Produces food objects from a prefab in one of two modes. When onClickDestination has entries, a
 * click delivers the food to the first active, empty destination; otherwise the food is dragged
 * out by touch. The food object is instantiated once and reused, and it is hidden again on drop.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class Creator : Container
	{
		public BMFoodContainer food;
		public Container[] onClickDestination;
		protected GameObject foodObject;

		public override void OnClick()
		{
			// CLICK
			if (BMGameplayManager.pause || onClickDestination.Length == 0)
			{
				return;
			}
			if (foodObject == null)
			{
				foodObject = Instantiate(food.gameObject);
				foodObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			}
			foodObject.SetActive(false);
			// foodContainer is set only for the OnPut call so the destination can read it from
			// this Creator, then cleared so nothing stays held.
			foodContainer = foodObject.GetComponent<BMFoodContainer>();
			foreach (Container container in onClickDestination)
			{
				if (container != null && container.gameObject.activeSelf && container.foodContainer == null)
				{
					container.OnPut(this);
					// Only the first eligible destination receives the food.
					break;
				}
			}
			foodContainer = null;
		}

		public override void OnDrag()
		{
			// DRAG
			if (BMGameplayManager.pause || onClickDestination.Length != 0)
			{
				return;
			}
			// Reached only when there are no click destinations, so clicks and drags never both
			// produce food.
			if (foodObject == null)
			{
				foodObject = Instantiate(food.gameObject);
			}
			foodObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			foodObject.SetActive(true);
			foodObject.transform.position = GetTouchPosition();
			foodContainer = foodObject.GetComponent<BMFoodContainer>();
			OnGrabSound();
		}

		public override void OnUse()
		{
			base.OnUse();
			if (containerName == null || containerName == "")
			{
				return;
			}
			if (containerName == "Plates")
			{
				SoundsManager.PlaySound(SoundsName.plate_on_table);
			}
		}

		public override void OnHold(float holdTime)
		{
			// HOLD
			if (BMGameplayManager.pause)
			{
				StopEventSystem();
				OnDrop();
				return;
			}
			if (foodObject != null)
			{
				foodObject.transform.position = GetTouchPosition();
			}
		}

		public override void OnDrop()
		{
			// DROP
			if (foodObject != null)
			{
				foodObject.SetActive(false);
			}
			foodContainer = null;
		}

		public virtual void OnGrabSound()
		{
			SoundsManager.PlaySound(SoundsName.grab_generic);
		}
	}
}
