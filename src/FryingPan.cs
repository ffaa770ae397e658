/*
 * A plate that cooks food placed on it: prepareState goes from 0 to 1 while frying and from 1 to 2
 * while burning, advanced in Update after base.Update runs. OnPut refuses new food while the
 * current food is still frying. It restarts the timer only when IsFryingAvailable finds
 * ingredients that are neither fried nor spoiled. At 1 and 2, PrepareDish rewrites every
 * ingredient to Fried or Burnt and rebuilds the dish through CreateDish. Dragging is blocked until
 * frying ends, and OnUse clears the indicator, smoke and sound when the food leaves the pan.
 */
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{	
	public class FryingPan : Plate
	{
		public float fryingTime = 5f;
		public float burningTime = 5f;
		private float prepareState = 0f;
		public ParticleSystem smokeDark;
		public ParticleSystem smokeWhite;
		private AudioSource prepareSound;
		protected UnityEvent onPrepareEvent = new UnityEvent();
		
		public override void Awake ()
		{
			base.Awake ();
			HideSmoke ();
		}
	
		public override void OnPut (EventSystem eventSystem)
		{
			// Food that is still frying cannot be added to; once frying is done, or the pan is
			// empty, the put goes ahead.
			if (foodContainer != null && prepareState < 1f) {
				return;
			}
			
			base.OnPut (eventSystem);
			
			// The timer restarts only for food that still needs frying, so putting food whose
			// ingredients are all Fried does not restart the cycle.
			if (IsFryingAvailable()) {
				prepareState = 0;
				if (prepareSound == null) {
					prepareSound = gameObject.GetComponent<AudioSource> ();
					if (prepareSound == null) {
						prepareSound = gameObject.AddComponent<AudioSource> ();
					}
					// The frying sound is chosen by containerName, but only on the first put,
					// because the source is configured once and then reused.
					if (containerName != null && containerName == "CorndogPan") {
						SoundsManager.CopyAudioSource (SoundsManager.GetSoundSource (SoundsName.roll_fry), prepareSound);
					} else if (containerName != null && containerName == "SausagePan") {
						SoundsManager.CopyAudioSource (SoundsManager.GetSoundSource (SoundsName.sausage_fry), prepareSound);
					} else {
						SoundsManager.CopyAudioSource (SoundsManager.GetSoundSource (SoundsName.prepare_frying_pan), prepareSound);
					}
				}
				prepareSound.Play ();
			}
		}
	              
	    public override void OnUse ()
	    {
			// This runs before base.OnUse, so the indicator is switched off on the food that is
			// leaving.
			if (foodContainer != null) {
				foodContainer.SetColorIndicator (false);
			}
			HideSmoke ();
			if (prepareSound != null) {
				prepareSound.Stop ();
			}
			base.OnUse ();
	    }

		public override void OnDrag ()
		{
			// Food cannot be picked up while it is still frying.
			if (prepareState < 1f) {
				return;
			}
			base.OnDrag ();
			if (foodContainer != null) {
				foodContainer.SetColorIndicator (false);
			}
		}

		public override void OnHold (float holdTime)
		{
			// A hold during frying cancels the drag.
			if (prepareState < 1f) {
				StopEventSystem();
				return;
			}
			base.OnHold (holdTime);
		}

		private void HideSmoke() {
			if (smokeDark != null) {
				smokeDark.gameObject.SetActive (false);
			}
			if (smokeWhite != null) {
				smokeWhite.gameObject.SetActive (false);
			}
		}
	
		public override void Update ()
		{
			base.Update ();
			// base.Update runs first every frame; with no food present the cooking stops, but
			// prepareState keeps its value.
			if (BMGameplayManager.pause || pause || foodContainer == null) {
				if (prepareSound != null && prepareSound.isPlaying) {
					prepareSound.Pause ();
				}
				return;
			}
			// The timer freezes while this pan is being dragged.
			if (EventSystem.GetDragEventSystem () == this) {
				return;
			}
			if (prepareState < 1) {
				prepareState += fryingTime > 0 ? Time.deltaTime / fryingTime : 1;
				prepareState = Mathf.Clamp (prepareState, 0f, 1f);
				if (prepareSound != null && !prepareSound.isPlaying) {
					prepareSound.Play ();
				}
				// Exact equality works here because the clamp above sets the value to exactly 1.
				if (prepareState == 1) {
					PrepareDish (BMIngredient.State.Fried);
					// With a negative burningTime the indicator is not shown, and the burning
					// branch never runs, so the food stays Fried.
					if (burningTime >= 0) {
						foodContainer.SetColorIndicator (true);
					}
					if (smokeWhite != null) {
						smokeWhite.gameObject.SetActive (true);
						smokeWhite.Play ();
					}
					if (containerName != null && containerName == "CorndogPan") {
						SoundsManager.PlaySound (SoundsName.roll_fry_complete);
					} else {
						SoundsManager.PlaySound (SoundsName.frying_over);
					}
					onPrepareEvent.Invoke ();
				}
			} else if (prepareState < 2 && burningTime >= 0) {
				// With burningTime 5 the food burns 5 seconds after frying; a burningTime of 0
				// burns it in one frame.
				prepareState += burningTime > 0 ? Time.deltaTime / burningTime : 1;
				// Clamping to 1 to 2 makes the exact comparison with 2 below reliable, and the
				// branch then runs once.
				prepareState = Mathf.Clamp (prepareState, 1f, 2f);
				foodContainer.SetColorIndicator (true);
				if (prepareSound != null && !prepareSound.isPlaying) {
					prepareSound.Play ();
				}
				if (prepareState == 2) {
					StatisticsManager.GetStatistics (StatisticsType.FailedDishes).AddValue (1);
					if (smokeDark != null) {
						smokeDark.gameObject.SetActive (true);
						smokeDark.Play ();
					}
					if (prepareSound != null) {
						prepareSound.Stop ();
					}
					SoundsManager.PlaySound (SoundsName.prepare_frying_pan_burnt);
					PrepareDish (BMIngredient.State.Burnt);
					TutorialTrash.StartTutorialBurnt();
				}
			}
		}
	
		/// <summary>
		/// Sets the given state on every ingredient of the current food and collects them in the
		/// shared list, then builds a temporary container from that list and passes it to
		/// CreateDish; returns false when the pan holds no food.
		/// </summary>
		protected virtual bool PrepareDish (BMIngredient.State state)
		{
			if (foodContainer == null) {
				return false;
			}
			// tempIngredients is a shared static buffer, so it is cleared before each use.
			Container.tempIngredients.Clear ();
			if (foodContainer != null) {
				foreach (BMIngredient ingredient in foodContainer.GetIngredients()) {
					ingredient.state = state;
					Container.tempIngredients.Add (ingredient);
				}
				return CreateDish (BMFoodContainer.GetTempContainer(Container.tempIngredients));
			}
			return false;
		}
		
		/// <summary>
		/// Skips null ingredients and returns false at the first Burnt or Overdone one; otherwise
		/// it returns true if any ingredient is not Fried. For example, Fried plus an unfried
		/// ingredient gives true, two Fried ingredients give false, and an empty list gives false.
		/// </summary>
		protected virtual bool IsFryingAvailable() {
			if (foodContainer == null) {
				return false;
			}
			bool result = false;
			foreach (BMIngredient ingredient in foodContainer.GetIngredients()) {
				if (ingredient == null) {
					continue;
				}
				if (ingredient.state == BMIngredient.State.Burnt || ingredient.state == BMIngredient.State.Overdone) {
					return false;
				}
				if (ingredient.state != BMIngredient.State.Fried) {
					result = true;
				}
			}
			return result;
		}
	
		public UnityEvent GetOnPrepareEvent ()
		{
			return onPrepareEvent;
		}
	
		/// <summary>
		/// Also drops the listeners on onPrepareEvent.
		/// </summary>
		public override void RemoveAllListeners ()
		{
			base.RemoveAllListeners ();
			onPrepareEvent.RemoveAllListeners ();
		}
	}
}
