/*
 * A Creator with a finite stock. Clicks and drags go through only while amount is at least 1, and
 * each use takes one off. The stock is shown by scrubbing the Fill animation to amount divided by
 * maxAmount, or by playing the Empty animation below one.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class CreatorLimited : Creator
	{
		public int maxAmount = 10;
		public Animator anim;
		protected UnityEvent onRecoverEvent = new UnityEvent();
		protected float amount;
		protected float fillAmount;
		protected bool available;

		public override void Awake()
		{
			base.Awake();
			if (anim != null)
			{
				anim.speed = 0f;
				anim.enabled = false;
			}
			amount = maxAmount;
			UpdateFillAmount();
		}

		public override void OnClick()
		{
			if (BMGameplayManager.pause)
			{
				return;
			}
			// available is stored so that OnHold ignores a hold that follows a refused click or
			// drag.
			available = amount >= 1f;
			if (!available)
			{
				return;
			}
			base.OnClick();
		}

		public override void OnDrag()
		{
			if (BMGameplayManager.pause)
			{
				return;
			}
			available = amount >= 1f;
			if (!available)
			{
				return;
			}
			base.OnDrag();
		}

		public override void OnHold(float holdTime)
		{
			// A pause reaches the base, which drops the held food.
			if (!available)
			{
				return;
			}
			base.OnHold(holdTime);
		}

		public override void OnUse()
		{
			base.OnUse();
			amount = Mathf.Max(0f, amount - 1f);
			UpdateFillAmount();
		}

		protected virtual void UpdateFillAmount()
		{
			// With maxAmount 10 and amount 7, the animation is held at 0.7.
			FillAmount = amount / maxAmount;
		}

		protected float FillAmount
		{
			get { return fillAmount; }
			set
			{
				fillAmount = Mathf.Clamp01(value);
				if (anim != null)
				{
					anim.speed = 0f;
					anim.enabled = true;
					// Checks amount rather than fillAmount, so a stock fraction below one shows
					// Empty.
					if (amount >= 1)
					{
						anim.Play("Fill", 0, fillAmount);
					}
					else
					{
						anim.Play("Empty", 0, 0f);
					}
					anim.Update(0);
				}
			}
		}

		public float GetAmount()
		{
			return amount;
		}

		public UnityEvent GetOnRecoverEvent()
		{
			return onRecoverEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			onRecoverEvent.RemoveAllListeners();
		}
	}
}
