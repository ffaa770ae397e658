/*
 * Runs a timed frying cycle tracked by prepareState: 0 is idle, 0 to 1 is frying, 1 to 2 is done
 * and slowly burning, and 2 is burnt. A click from idle starts the cycle, and Update advances it
 * each frame by deltaTime divided by fryingTime or burningTime. At the 1 and 2 thresholds Update
 * plays the matching sound, animation and smoke. A click while done hands up to `portions`
 * servings to free containers in onClickDestination. Once burnt, the burnt food can only be
 * dragged away, and OnUse returns everything to idle; onPrepareEvent fires when frying completes.
 */
using System;
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{	
	public class Fryer : Creator
	{
		public float fryingTime = 5f;
		public float burningTime = 5f;
		public BMFoodContainer burntFood;
		public int portions = 1;
		protected float prepareState = 0;
		public Animator anim;
		public ParticleSystem smokeDark;
		public ParticleSystem smokeWhite;
		private AudioSource prepareSound;
		protected UnityEvent onPrepareEvent = new UnityEvent();
	
		public override void Awake ()
		{
			base.Awake();
			// The equipment setting replaces the inspector value, and the float result is
			// truncated by the int cast.
			portions = (int)BMUserCareer.equipment [BMEquipmentParam.Fryer].GetPortions ();
			HideSmoke ();
		}

		public override void OnClick ()
		{
			if (prepareState == 0) {
				// A small non-zero value moves the cycle off idle, so Update starts advancing it
				// and a second click no longer falls into this branch.
				prepareState = 0.01f;
				if (anim != null) {
					anim.Play ("Active", 0, 0);
				}
				// The AudioSource is found or added and loaded with the frying sound only on the
				// first click, then reused for later cycles.
				if (prepareSound == null) {
					prepareSound = gameObject.GetComponent<AudioSource> ();
					if (prepareSound == null) {
						prepareSound = gameObject.AddComponent<AudioSource> ();
					}
					SoundsManager.CopyAudioSource (SoundsManager.GetSoundSource (SoundsName.frenchfries_fry), prepareSound);
				}
				prepareSound.Play ();
			} else if (prepareState >= 1f && prepareState < 2f) {
				// At least one portion is served even if portions is 0 or negative; with portions
				// 2 and three free targets, only the first two in list order are filled.
				int portionCount = Mathf.Max (portions, 1);
				foreach (Container target in onClickDestination) {
					if (portionCount <= 0) {
						break;
					}
					// Null, inactive and already filled targets are skipped and do not use up a
					// portion.
					if (target != null && target.gameObject.activeSelf && target.foodContainer == null) {
						// Each target is handed this fryer with foodContainer pointing at the
						// fried food.
						foodContainer = food;
						target.OnPut (this);
						portionCount--;
					}
				}
				if (prepareSound != null && prepareSound.isPlaying) {
					prepareSound.Stop ();
				}
				HideSmoke ();
			}
		}
		
		/// <summary>
		/// Dragging only works once the food is burnt (state 2); the burnt object is created on the
		/// first drag and reused after that.
		/// </summary>
		public override void OnDrag ()
		{
			if (BMGameplayManager.pause || prepareState < 2f) {
				return;
			}
			if (foodObject == null) {
				foodObject = UnityEngine.Object.Instantiate (burntFood.gameObject);
			}
			foodObject.GetComponent<BMFoodContainer> ().SetSortingLayer (EventSystem.HOLD_LAYER);
			foodObject.SetActive (true);
			foodObject.transform.position = EventSystem.GetTouchPosition ();
			foodContainer = foodObject.GetComponent<BMFoodContainer> ();
		}
		
		/// <summary>
		/// If the game pauses or the fryer is not burnt, the hold is cancelled and dropped at once.
		/// </summary>
		public override void OnHold (float holdTime)
		{
			if (BMGameplayManager.pause || prepareState < 2f) {
				StopEventSystem ();
				OnDrop ();
				return;
			}
			base.OnHold (holdTime);
		}

		/// <summary>
		/// After the base handling, the fryer goes back to idle; the burnt object is only hidden,
		/// so OnDrag can show it again next time.
		/// </summary>
		public override void OnUse ()
		{
			base.OnUse ();
			prepareState = 0;
			foodContainer = null;
			if (foodObject != null) {
				foodObject.SetActive (false);
			}
			if (anim != null) {
				anim.Play ("Inactive", 0, 0);
			}
			HideSmoke ();
		}

		private void HideSmoke() {
			if (smokeDark != null) {
				smokeDark.gameObject.SetActive (false);
			}
			if (smokeWhite != null) {
				smokeWhite.gameObject.SetActive (false);
			}
		}

		public virtual void Update ()
		{
			// Sound and animation freeze while paused, idle, or when the level ended before frying
			// finished; a level end after frying falls through to the burning branch below.
			if (BMGameplayManager.pause || pause || prepareState == 0 || (BMGameplayManager.endLevel && prepareState < 1)) {
				if (prepareSound != null && prepareSound.isPlaying) {
					prepareSound.Pause ();
				}
				if (anim != null) {
					anim.speed = 0;
				}
			} else {
				if (anim != null) {
					anim.speed = 1;
				}
				// While the player drags this fryer after frying, the timer holds still, so the
				// food cannot burn mid-drag.
				if (prepareState >= 1 && EventSystem.GetDragEventSystem () == this) {
					return;
				}
				if (prepareState < 1) {
					// A fryingTime of 0 or less finishes in one frame; with fryingTime 5 at 60 fps
					// each frame adds about 0.0033, reaching 1 after 5 seconds.
					prepareState += fryingTime > 0 ? Time.deltaTime / fryingTime : 1;
					prepareState = Mathf.Clamp (prepareState, 0f, 1f);
					if (prepareSound != null && !prepareSound.isPlaying) {
						prepareSound.Play ();
					}
					// This block runs in one frame only, because from the next frame the state is
					// at least 1 and the else branch is taken.
					if (prepareState >= 1) {
						if (anim != null) {
							anim.Play ("Finish", 0, 0);
						}
						SoundsManager.PlaySound (SoundsName.frenchfries_fry_complete);
						if (smokeWhite != null) {
							smokeWhite.gameObject.SetActive (true);
							smokeWhite.Play ();
						}
						onPrepareEvent.Invoke ();
					}
				} else if (prepareState < 2) {
					// A negative burningTime or a finished level serves the food through OnClick
					// instead of letting it burn.
					if (burningTime < 0 || BMGameplayManager.endLevel) {
						OnClick ();
						return;
					}
					// With burningTime 5 the food burns 5 seconds after frying completes; the
					// value is capped at exactly 2.
					prepareState += burningTime > 0 ? Time.deltaTime / burningTime : 1;
					if (prepareState > 2f) {
						prepareState = 2f;
					}
					if (prepareSound != null && !prepareSound.isPlaying) {
						prepareSound.Play ();
					}
					// This runs once: at exactly 2 neither branch of Update matches again.
					if (prepareState >= 2) {
						StatisticsManager.GetStatistics (StatisticsType.FailedDishes).AddValue (1);
						if (prepareSound != null) {
							prepareSound.Stop ();
						}
						SoundsManager.PlaySound (SoundsName.fry_failed);
						if (smokeDark != null) {
							smokeDark.gameObject.SetActive (true);
							smokeDark.Play ();
						}
						// From here on the fryer offers burntFood, which OnDrag hands out.
						foodContainer = burntFood;
						if (anim != null) {
							anim.Play ("Overdone", 0, 0);
						}
						TutorialTrash.StartTutorialBurnt();
					}
				}
			}
		}
	
		public void SoundBeep ()
		{
			SoundsManager.PlaySound(SoundsName.oven_beep);
		}
	
		public UnityEvent GetOnPrepareEvent ()
		{
			return onPrepareEvent;
		}
	
		/// <summary>
		/// Also drops the listeners on onPrepareEvent, which the base class does not own.
		/// </summary>
		public override void RemoveAllListeners ()
		{
			base.RemoveAllListeners ();
			onPrepareEvent.RemoveAllListeners ();
		}
	}
}
