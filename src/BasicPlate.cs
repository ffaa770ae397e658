/*
 * Holds one assembled dish and turns food dropped on it into a new menu dish. OnEnter previews a
 * drop by looking up the would-be combination on the menu card and highlighting the plate on a
 * match. OnPut runs the same lookup, builds the dish through CreateDish and consumes the source
 * only on success. While the plate is dragged, its dish follows the touch on the hold layer. A
 * pause during the hold stops the event system and resets the dish position.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class BasicPlate : MovableContainer
	{
		protected UnityEvent onPutEvent = new UnityEvent();

		public override void Awake()
		{
			base.Awake();

			ownerPosition = transform.position;
		}

		public override void OnPut(EventSystem eventSystem)
		{
			Container sourceContainer = eventSystem.gameObject.GetComponent<Container>();
			if (sourceContainer != null && sourceContainer.foodContainer != null)
			{
				if (CombineDishes(sourceContainer.foodContainer))
				{
					// The event fires and the source is consumed only when the menu card produced
					// a dish; a failed combination leaves the source's food untouched.
					onPutEvent.Invoke();
					sourceContainer.OnUse();
				}
			}
			// Cleared on every drop, matched or not, so the highlight from OnEnter never lingers.
			SetHighlight(false);
		}

		public override void OnDrag()
		{
			if (foodContainer != null)
			{
				foodContainer.SetSortingLayer(HOLD_LAYER);
			}
		}

		public override void OnHold(float holdTime)
		{
			if (BMGameplayManager.pause)
			{
				StopEventSystem();
				ResetDishPosition();
				return;
			}
			if (foodContainer != null)
			{
				foodContainer.transform.position = GetTouchPosition();
			}
		}

		public override void OnUse()
		{
			base.OnUse();
			if (foodContainer != null)
			{
				Destroy(foodContainer.gameObject);
				foodContainer = null;
			}
		}

		public override void OnEnter()
		{
			EventSystem dragSystem = GetDragEventSystem();
			if (BMGameplayManager.pause || dragSystem == null || dragSystem == this)
			{
				return;
			}
			Container sourceContainer = dragSystem.gameObject.GetComponent<Container>();
			if (sourceContainer == null || sourceContainer.foodContainer == null)
			{
				return;
			}
			PrepareTempIngredients(sourceContainer.foodContainer);
			if (BMMenuCard.GetInstance().FindDish(BMFoodContainer.GetTempContainer(Container.tempIngredients)))
			{
				SetHighlight(true);
			}
		}

		public override void OnExit()
		{
			SetHighlight(false);
		}

		public override void Update()
		{
			if (BMGameplayManager.pause)
			{
				return;
			}
			base.Update();
		}

		protected virtual bool CombineDishes(BMFoodContainer foodContainer)
		{
			if (foodContainer == null)
			{
				return false;
			}
			PrepareTempIngredients(foodContainer);
			return CreateDish(BMFoodContainer.GetTempContainer(Container.tempIngredients));
		}

		protected bool CreateDish(BMFoodContainer foodContainer)
		{
			if (foodContainer == null)
			{
				return false;
			}
			GameObject dishObject = BMMenuCard.GetInstance().CreateDish(foodContainer);
			if (dishObject != null)
			{
				// The previous dish object is destroyed before the reference is replaced, so only
				// one dish object stays attached to the plate.
				if (this.foodContainer != null)
				{
					Destroy(this.foodContainer.gameObject);
				}
				this.foodContainer = dishObject.GetComponent<BMFoodContainer>();
				ResetDishPosition();
				return true;
			}
			return false;
		}

		public UnityEvent GetOnPutEvent()
		{
			return onPutEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			onPutEvent.RemoveAllListeners();
		}
	}
}
