/*
 * Tracks one juice through prepareState: 0 to 1 filling, 1 to 2 done and running toward overdone,
 * exactly 2 overdone, and 3 stopped and waiting for pickup. PrepareJuice starts filling an empty
 * slot with the dispenser's juiceFill prefab, or stops a done slot. Update advances the state
 * using the dispenser's prepareTime and overdoneTime and swaps the prefab through CreateContainer
 * at 1 and 2. Init must run before PrepareJuice or Update, since both read dispenser; Clear
 * destroys the juice and resets the slot.
 */
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class JuiceDispenserSlot : Container
	{
		public Animator anim;
		public bool isVolumeSet { get; set; }
		private float prepareState = 0;
		private JuiceDispenser dispenser;
		private UnityEvent juiceCompletedEvent = new UnityEvent();
		private Juice juice;
		private AudioSource prepareSound;

		public void Init(JuiceDispenser dispenser) {
			this.dispenser = dispenser;
		}

		public void PrepareJuice() {
			if (IsEmpty ()) {
				// CreateContainer resets prepareState to 0 because juiceFill is expected to be a
				// Juice.
				CreateContainer (dispenser.juiceFill);
				if (anim != null) {
					anim.Play ("Active", 0, 0);
				}
				if (prepareSound == null) {
					prepareSound = gameObject.GetComponent<AudioSource> ();
					if (prepareSound == null) {
						prepareSound = gameObject.AddComponent<AudioSource> ();
					}
					SoundsManager.CopyAudioSource (SoundsManager.GetSoundSource (SoundsName.soda_start), prepareSound);
				}
				PlayPrepareSound ();
			} else if (IsDone ()) {
				Stop();
			}
		}

		public void PrepareVolume(float volume) {
			// Values are clamped, so -0.05 becomes 0 (silent).
			prepareSound.volume = Mathf.Clamp01 (volume);
			isVolumeSet = true;
		}
	
		public void Stop ()
		{
			// Only a done slot can stop; state 3 matches no branch in Update, so the juice then
			// waits unchanged.
			if (prepareState >= 1 && prepareState < 2) {
				prepareState = 3;
				if (anim != null) {
					anim.Play ("Inactive", 0, 0);
				}
				StopPrepareSound ();
			}
		}

		public void Clear() {
			if (foodContainer != null) {
				UnityEngine.Object.Destroy (foodContainer.gameObject);
			}
			foodContainer = null;
			juice = null;
			prepareState = 0;
			if (anim != null) {
				anim.Play ("Inactive", 0, 0);
			}
			StopPrepareSound ();
		}
	
		public void Update ()
		{
			if (BMGameplayManager.pause || pause || foodContainer == null) {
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
				if (prepareState < 1) {
					// A prepareTime of 0 or less fills in one frame; with prepareTime 4, filling
					// takes 4 seconds of unpaused time.
					prepareState += dispenser.prepareTime > 0 ? Time.deltaTime / dispenser.prepareTime : 1;
					prepareState = Mathf.Clamp(prepareState, 0f, 1f);
					if (juice != null) {
						juice.FillAmount = prepareState;
					}
					PlayPrepareSound ();
					if (prepareState == 1) {
						CreateContainer(dispenser.juiceDone);
						SoundsManager.PlaySound(SoundsName.soda_overflow);
						juiceCompletedEvent.Invoke ();
						// The juice skips the overdone phase and waits if the dispenser was
						// drag-stopped within the last 0.5 s of real time, if overdoneTime is
						// negative, or if the level has ended.
						if (Time.realtimeSinceStartup 
							- dispenser.stopActionTime <= 0.5f
							|| dispenser.overdoneTime < 0
							|| BMGameplayManager.endLevel) {
							Stop();
							return;
						}
						if (anim != null) {
						    anim.Play("Finish", 0, 0);
						}
					}
				} else if (prepareState < 2 && dispenser.overdoneTime >= 0) {
					prepareState += dispenser.overdoneTime > 0 ? Time.deltaTime / dispenser.overdoneTime : 1;
					prepareState = Mathf.Clamp(prepareState, 1f, 2f);
					// This runs once, because a state of exactly 2 matches neither branch
					// afterwards.
					if (prepareState >= 2) {
						StatisticsManager.GetStatistics (StatisticsType.FailedDishes).AddValue (1);
						SoundsManager.PlaySound (SoundsName.soda_failed);
						StopPrepareSound ();
						CreateContainer (dispenser.juiceOverdone);
						TutorialTrash.StartTutorialJuice();
					}
				}
			}
		}

		private void PlayPrepareSound() {
			if (prepareSound != null && !prepareSound.isPlaying) {
				prepareSound.Play ();
			}
		}

		private void StopPrepareSound() {
			if (prepareSound != null && prepareSound.isPlaying) {
				prepareSound.Stop();
			}
		}

		public float GetPrepareState() {
			return prepareState;
		}

		/// <summary>
		/// Done means filled but not yet overdone or stopped.
		/// </summary>
		public bool IsDone() {
			return prepareState >= 1 && prepareState < 2;
		}

		public bool IsPrepare() {
			return prepareState < 1 && foodContainer != null;
		}
		
		public bool IsOverdone() {
			return prepareState == 2;
		}

		public bool IsWaiting() {
			return prepareState == 3;
		}
		
		/// <summary>
		/// True right after PrepareJuice as well, since the state is still 0 until the first Update
		/// frame.
		/// </summary>
		public bool IsEmpty() {
			return prepareState == 0 || foodContainer == null;
		}

		/// <summary>
		/// Destroys the previous instance and spawns the new prefab at the slot's position on its
		/// sorting layer. The type check is exact, so only a Juice (not a subclass) sets juice and
		/// resets the state; juiceDone and juiceOverdone keep the current state of 1 or 2.
		/// </summary>
		private void CreateContainer (BMFoodContainer container)
		{
			if (foodContainer != null) {
				UnityEngine.Object.Destroy (foodContainer.gameObject);
			}
			juice = null;
			foodContainer = null;
			if (container != null) {
				foodContainer = UnityEngine.Object.Instantiate (container.gameObject, transform.position, Quaternion.identity).GetComponent<BMFoodContainer> ();
				foodContainer.SetSortingLayer (layer);
				// Set start state when wait for filling completed
				if (foodContainer.GetType () == typeof(Juice)) {
					juice = (Juice)foodContainer;
					prepareState = 0;
				}
			}
		}

		public void SoundBeep ()
		{
			SoundsManager.PlaySound (SoundsName.soda_beeper);
		}

		public UnityEvent GetJuiceCompletedEvent ()
		{
			return juiceCompletedEvent;
		}

		public override void RemoveAllListeners ()
		{
			base.RemoveAllListeners ();
			juiceCompletedEvent.RemoveAllListeners ();
		}
	}
}
