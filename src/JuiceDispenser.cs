/*
 * Owns an array of JuiceDispenserSlot, each brewing one juice, and links them to itself in Awake.
 * With autoPrepare, it starts every slot once the gameplay scene is loaded and the loading scene
 * is gone. A tap that neither stops a finished slot nor turns into a hold starts the first empty
 * slot. A drag stops each finished slot and picks up the waiting or overdone juice nearest the
 * touch. OnUse clears the slot whose juice was taken, and UpdatePrepareVolume makes the
 * least-filled slot loudest.
 */
using GalleNo.TimeManagers;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
	public class JuiceDispenser : MovableContainer
	{
		public bool autoPrepare = false;
		public float prepareTime;
		public float overdoneTime;
		public Juice juiceFill;
		public BMFoodContainer juiceDone;
		public BMFoodContainer juiceOverdone;
		public JuiceDispenserSlot[] slots;
		/// <summary>
		/// Set during a drag or hold and read by OnDrop to tell a plain tap apart; both are reset
		/// at the end of each drop.
		/// </summary>
		private bool stopAction = false;
		private bool holdAction = false;
		/// <summary>
		/// The real time of the last stop by a drag; slots that finish within 0.5 s of it are
		/// stopped straight away.
		/// </summary>
		public float stopActionTime { get; set; }

		public override void Awake ()
		{
			base.Awake ();
			foreach (JuiceDispenserSlot slot in slots) {
				slot.Init (this);
			}
			if (autoPrepare) {
				StartCoroutine (AutoPrepare());
			}
		}

		private IEnumerator AutoPrepare() {
			WaitForSeconds sec = new WaitForSeconds (0.2f);
			// Polls every 0.2 s until the gameplay scene is loaded and the loading scene is gone.
			while (!SceneManager.GetSceneByName (BMScenesList.Gameplay).isLoaded || SceneManager.GetSceneByName (BMScenesList.Loading).isLoaded) {
				yield return sec;
			}
			foreach (JuiceDispenserSlot slot in slots) {
				slot.PrepareJuice ();
			}
			UpdatePrepareVolume ();
		}
	
		public override void OnDrag ()
		{
			if (BMGameplayManager.pause) {
				return;
			}
			// Starts with nothing picked up, so a drag with no waiting or overdone slot carries
			// nothing.
			foodContainer = null;
			stopAction = false;
			float distance = -1;
			foreach (JuiceDispenserSlot slot in slots) {
				if (slot == null) {
					continue;
				}
				// Stop moves a done slot to waiting (state 3), so the check just below can pick up
				// that same juice in this pass.
				if (slot.IsDone ()) {
					slot.Stop ();
					stopAction = true;
					stopActionTime = Time.realtimeSinceStartup;
				}
				if (slot.IsWaiting () || slot.IsOverdone ()) {
					float d = Vector3.Distance (slot.transform.position, EventSystem.GetTouchPosition ());
					// A distance of -1 means no candidate yet; the nearest slot wins, and on a tie
					// the earlier one is kept.
					if (distance < 0 || d < distance) {
						distance = d;
						foodContainer = slot.foodContainer;
						ownerPosition = slot.transform.position;
					}
				}
			}
			if (foodContainer != null) {
				foodContainer.SetSortingLayer (EventSystem.HOLD_LAYER);
			}
		}
	
		public override void OnHold (float holdTime)
		{
			if (BMGameplayManager.pause) {
				StopEventSystem ();
				OnDrop ();
				return;
			}
			// A hold of 0.2 s or more counts as a hold, so the drop will not start a slot; from
			// 0.1 s the picked juice follows the touch.
			if (holdTime >= 0.2f) {
				holdAction = true;
			}
			if (foodContainer != null && holdTime >= 0.1f) {
				foodContainer.transform.position = EventSystem.GetTouchPosition ();
			}
		}
		
		public override void OnDrop ()
		{
			base.OnDrop ();
			// A plain tap starts at most one empty slot, never during a pause.
			if (!BMGameplayManager.pause && !stopAction && !holdAction) {
				bool volumeChanged = false;
				foreach (JuiceDispenserSlot slot in slots) {
					if (slot != null && slot.IsEmpty()) {
						volumeChanged = true;
						slot.PrepareJuice ();
						break;
					}
				}
				if (volumeChanged) {
					UpdatePrepareVolume ();
				}
			}
			stopAction = false;
			holdAction = false;
		}

		public override void OnUse ()
		{
			base.OnUse ();
			if (foodContainer != null) {
				bool volumeChanged = false;
				foreach (JuiceDispenserSlot slot in slots) {
					// The slot is found by matching the taken container by reference.
					if (slot != null && slot.foodContainer == foodContainer) {
						slot.Clear ();
						if (autoPrepare) {
							volumeChanged = true;
							slot.PrepareJuice ();
						}
						break;
					}
				}
				if (volumeChanged) {
					UpdatePrepareVolume ();
				}
				foodContainer = null;
			}
		}

		/// <summary>
		/// Works like a selection sort: each pass picks the still-unranked filling slot with the
		/// lowest state and gives it the current volume, then lowers it by 0.35 (1, 0.65, 0.3, then
		/// -0.05, which clamps to 0). With filling slots at 0.2, 0.7 and 0.5, they get 1, 0.3 and
		/// 0.65.
		/// </summary>
		protected void UpdatePrepareVolume() {
			foreach (JuiceDispenserSlot slot in slots) {
				if (slot != null) {
					slot.isVolumeSet = false;
				}
			}
			int i = 0;
			int count = slots.Length;
			float volume = 1;
			while (i < count) {
				float state = -1;
				int leastPreparedIndex = -1;
				for (int index = 0; index < count; index++) {
					JuiceDispenserSlot slot = slots[index];
					if (slot.IsPrepare () && !slot.isVolumeSet) {
						if (state < 0 || slot.GetPrepareState () < state) {
							leastPreparedIndex = index;
							state = slot.GetPrepareState ();
						}
					}
				}
				// Never true, since leastPreparedIndex is set whenever state is. Each pass of the loop still
				// advances i.
				if (state >= 0 && leastPreparedIndex < 0) {
					continue;
				}
				if (leastPreparedIndex >= 0) {
					slots [leastPreparedIndex].PrepareVolume (volume);
					volume -= 0.35f;
				}
				i ++;
			}
		}
	}
}
