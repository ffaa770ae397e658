/*
 * A station that stacks matching items one at a time. A drop is accepted only when amount is at
 * least 1, the stack is below the sprite count and the food matches requiredDishes; each accepted
 * item is taken from its source. size picks the sprite, dragging works only with something
 * stacked, and each use removes one item. Mixing refills amount only while the stack is empty.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class CornCake : Creator
	{
		public int maxAmount = 10;
		public BMFoodContainer requiredDishes;
		public SpriteRenderer corndogRenderer;
		public Sprite[] conrdogSprite;
		protected float amount;
		protected int size;
		protected UnityEvent onPutEvent = new UnityEvent();

		public override void Awake()
		{
			base.Awake();

			// maxAmount is forced to at least 1, and the station starts full.
			amount = maxAmount = Mathf.Max(maxAmount, 1);
			size = 0;
			UpdateRenderer();
		}

		public override void OnPut(EventSystem eventSystem)
		{
			if (amount < 1 || size >= conrdogSprite.Length)
			{
				return;
			}
			Container sourceContainer = eventSystem.gameObject.GetComponent<Container>();
			if (sourceContainer != null && sourceContainer.foodContainer != null)
			{
				if (!(requiredDishes.CompareIngredients(sourceContainer.foodContainer, true)))
				{
					return;
				}
				sourceContainer.OnUse();
				size++;
				SoundsManager.PlaySound(SoundsName.roll_got_wet);
				UpdateRenderer();
				onPutEvent.Invoke();
			}
		}

		public override void OnUse()
		{
			base.OnUse();
			size = Mathf.Max(size - 1, 0);
			UpdateRenderer();
		}

		public override void OnDrag()
		{
			if (BMGameplayManager.pause || size <= 0)
			{
				return;
			}
			base.OnDrag();
		}

		public override void OnEnter()
		{
			EventSystem dragSystem = GetDragEventSystem();
			if (BMGameplayManager.pause || dragSystem == null || dragSystem == this)
			{
				return;
			}
			if (amount < 1 || size >= conrdogSprite.Length)
			{
				return;
			}
			Container sourceContainer = dragSystem.gameObject.GetComponent<Container>();
			if (sourceContainer == null || sourceContainer.foodContainer == null)
			{
				return;
			}
			if (!requiredDishes.CompareIngredients(sourceContainer.foodContainer, true))
			{
				return;
			}
			SetHighlight(true);
		}

		public override void OnExit()
		{
			SetHighlight(false);
		}

		public override void OnMix(float value)
		{
			if (size > 0)
			{
				return;
			}
			// A mix value of 5 over a 0.02 s frame adds 0.02, so refilling from 0 to 1 takes 50
			// such frames.
			amount += Mathf.Abs(value) * 0.2f * Time.deltaTime;
			amount = Mathf.Clamp(amount, 0, maxAmount);
			UpdateRenderer();
		}

		protected virtual void UpdateRenderer()
		{
			// size 1 shows the first sprite; size 0 shows none.
			corndogRenderer.sprite = size > 0 ? conrdogSprite[size - 1] : null;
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
