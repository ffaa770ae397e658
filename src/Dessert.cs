/*
 * An ice cream station whose prepareState runs from 0 to 2. Stirring through OnMix raises it to 1,
 * where the dessert is ready, and Update then keeps raising it while idle until it is overdone at
 * 2. The Fill animation shows half of prepareState. Dragging works only once the dessert is ready
 * and hands out the normal dessert below 2 or the overdone one from 2 on. Dropping restores the
 * station's visuals, and a use resets everything to 0.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class Dessert : Creator
	{
		protected UnityEvent onPrepareEvent = new UnityEvent();
		public Animator anim;
		public BMFoodContainer overdone;
		public GameObject dessert;
		public GameObject spoon;
		public GameObject spoonIndicator;
		public Animator spoonIndicatorAnim;
		private GameObject overdoneObject;
		private float fillAmount;
		protected float prepareState;
		private bool canUse;

		public float FillAmount
		{
			get { return fillAmount; }
			set
			{
				fillAmount = Mathf.Clamp01(value);
				if (anim != null)
				{
					anim.speed = 0f;
					anim.Play("Fill", 0, fillAmount);
				}
			}
		}

		public override void Awake()
		{
			base.Awake();

			if (anim != null)
			{
				anim.speed = 0f;
			}
			dessert.SetActive(true);
			spoon.SetActive(true);
			spoonIndicator.SetActive(false);
			// Speed 0 freezes the spoon indicator until stirring sets its speed.
			spoonIndicatorAnim.speed = 0f;
		}

		public override void OnClick()
		{
			base.OnClick();
			// Stir sounds play only while the dessert is not yet ready; the base click runs either
			// way.
			if (prepareState >= 1f)
			{
				return;
			}
			int r = Random.Range(0, 3);
			if (r == 0)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_move_1);
			}
			else if (r == 1)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_move_2);
			}
			else
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_move_3);
			}
		}

		public override void OnDrag()
		{
			if (BMGameplayManager.pause)
			{
				return;
			}
			canUse = prepareState >= 1f;
			if (!canUse)
			{
				return;
			}
			GameObject heldObject;
			if (prepareState < 2f)
			{
				if (this.foodObject == null)
				{
					this.foodObject = Instantiate(food.gameObject);
				}
				heldObject = this.foodObject;
			}
			else
			{
				if (overdoneObject == null)
				{
					overdoneObject = Instantiate(overdone.gameObject);
				}
				heldObject = overdoneObject;
			}
			heldObject.GetComponent<BMFoodContainer>().SetSortingLayer(HOLD_LAYER);
			heldObject.SetActive(true);
			heldObject.transform.position = GetTouchPosition();
			foodContainer = heldObject.GetComponent<BMFoodContainer>();
			dessert.SetActive(false);
		}

		public override void OnHold(float holdTime)
		{
			if (!canUse)
			{
				return;
			}
			base.OnHold(holdTime);
			if (overdoneObject != null)
			{
				overdoneObject.transform.position = GetTouchPosition();
			}
		}

		public override void OnDrop()
		{
			base.OnDrop();
			if (overdoneObject != null)
			{
				overdoneObject.SetActive(false);
			}
			spoon.SetActive(true);
			if (spoonIndicator != null && spoonIndicator.activeSelf)
			{
				spoonIndicator.SetActive(false);
			}
			spoonIndicatorAnim.speed = 0f;
			dessert.SetActive(true);
			// Re-applies the stored fill to the animator after the dessert is shown again.
			FillAmount = FillAmount;
		}

		public override void OnUse()
		{
			base.OnUse();
			prepareState = 0f;
			dessert.SetActive(true);
			FillAmount = 0;
		}

		private float AnimStepValue(int step)
		{
			// Steps are sevenths of the 0 to 2 range: step 1 is about 0.29, step 2 about 0.57 and
			// step 3 about 0.86.
			return step / 7.0f * 2.0f;
		}

		public override void OnMix(float value)
		{
			if (prepareState >= 1f)
			{
				return;
			}

			// A mix value of 10 over a 0.02 s frame adds 0.01, so about 100 such frames bring the
			// dessert to ready.
			float prepareAdd = Mathf.Abs(value) * Time.deltaTime * 0.05f;

			// Play Sound Prepare
			if ((prepareState < AnimStepValue(1) && prepareState + prepareAdd >= AnimStepValue(1)) ||
				(prepareState < AnimStepValue(2) && prepareState + prepareAdd >= AnimStepValue(2)) ||
				(prepareState < AnimStepValue(3) && prepareState + prepareAdd >= AnimStepValue(3)))
			{
				PlaySoundPrepare();
			}

			prepareState += prepareAdd;
			FillAmount = Mathf.Clamp01(prepareState / 2f);
			// With an add of 0.01 the target is 5, clamped to 2, and the speed moves halfway
			// toward it on each call.
			spoonIndicatorAnim.speed = Mathf.Lerp(spoonIndicatorAnim.speed, Mathf.Clamp(prepareAdd * 500f, 0f, 2f), 0.5f);
			spoon.SetActive(false);
			if (spoonIndicator != null)
			{
				spoonIndicator.SetActive(prepareState < 1f);
			}

			// The ready sound and event fire once, because later OnMix calls return at the top.
			if (prepareState >= 1f)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_ready);
				onPrepareEvent.Invoke();
			}
		}

		private void PlaySoundPrepare()
		{
			int r = Random.Range(0, 4);
			if (r == 0)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_1);
			}
			else if (r == 1)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_2);
			}
			else if (r == 2)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_3);
			}
			else
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_placed_4);
			}
		}

		public virtual void Update()
		{
			// Ripening pauses while this station is being dragged and stops once prepareState
			// passes 2.
			if (BMGameplayManager.pause || pause || GetDragEventSystem() == this || prepareState < 1f || prepareState > 2f)
			{
				return;
			}
			// At 0.05 per second, going from ready to overdone takes 20 seconds.
			prepareState += Time.deltaTime * 0.05f;
			if (prepareState >= 2f)
			{
				SoundsManager.PlaySound(SoundsName.ice_cream_failed);
				FillAmount = Mathf.Clamp01(prepareState / 2f);
				TutorialTrash.StartTutorialDessert();
			}
		}

		public UnityEvent GetOnPrepareEvent()
		{
			return onPrepareEvent;
		}

		public override void RemoveAllListeners()
		{
			base.RemoveAllListeners();
			onPrepareEvent.RemoveAllListeners();
		}
	}
}
