/*
 * Lets the player wipe dirt off the table by dragging a towel. Wipe motion accumulates in
 * clearValue, and each time it reaches 0.15, 0.15 comes off the dirt level, which is written back
 * to BMUserCareer.Dirt. The FillAmount setter scrubs each animator to the dirt level and plays the
 * threshold and finish sounds. The static instance lets UpdateDirt reload the level from career
 * data, so Awake must run before any UpdateDirt call.
 */
using GalleNo.FoodTruck;
using GalleNo.TimeManagers;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class CleaningCloth : GalleNo.TimeManagers.EventSystem
	{
		protected UnityEvent onPrepareEvent = new UnityEvent();
		private static CleaningCloth instance;
		public SpriteRenderer towelRenderer;
		public GameObject towelPrefab;
		public Animator[] anim;

		protected float fillAmount;
		protected float clearValue;
		protected GameObject touchObject;
		private AudioSource cleanSound;
		private Vector3 lastDirection;
		private float wipeSpeed;
		private float lastWipeDistance;
		private float lastSoundTime;

		public override void Awake()
		{
			base.Awake();
			// Set before UpdateDirt, which reads instance.
			instance = this;
			UpdateDirt();

			cleanSound = gameObject.GetComponent<AudioSource>();
			if (cleanSound == null)
			{
				cleanSound = gameObject.AddComponent<AudioSource>();
			}
			SoundsManager.CopyAudioSource(SoundsManager.GetSoundSource(SoundsName.table_clean_4), cleanSound);
		}

		public override void OnClick()
		{
			if (BMGameplayManager.pause || BMGameplayManager.endLevel)
			{
				return;
			}
			if (touchObject == null)
			{
				// The towel object is created once and reused; it stays hidden until the first
				// wipe moves it.
				touchObject = Instantiate(towelPrefab);
			}
			touchObject.SetActive(false);
			touchObject.transform.position = transform.position;
			clearValue = 0f;
			cleanSound.pitch = 1f;
			SoundsManager.PlaySound(SoundsName.grab_generic);
		}

		public override void OnWipe(Vector3 direction)
		{
			if (BMGameplayManager.pause || BMGameplayManager.endLevel)
			{
				OnMouseUp();
				return;
			}
			// Only the larger axis of the motion counts; a motion of 3 over a 0.02 s frame adds
			// 0.03, so five such frames remove one chunk.
			clearValue += Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y)) * Time.deltaTime * 0.5f;
			if (clearValue >= 0.15f)
			{
				// One chunk of 0.15 is removed, and the remainder carries into the next chunk.
				FillAmount -= 0.15f;
				BMUserCareer.Dirt = fillAmount;
				clearValue -= 0.15f;
			}
			float targetValue = Mathf.Max(Mathf.Abs(direction.x), Mathf.Abs(direction.y));
			if (targetValue != 0)
			{
				wipeSpeed = Mathf.Lerp(wipeSpeed, targetValue, Time.deltaTime * 5f);
			}
			// A scrub sound starts when horizontal motion reverses direction, at most once every
			// 0.1 to 0.2 seconds because of the random offset added to lastSoundTime.
			if (lastDirection.x != 0 && direction.x != 0 && Mathf.Sign(lastDirection.x) != Mathf.Sign(direction.x) && lastSoundTime + 0.1f < Time.realtimeSinceStartup)
			{
				cleanSound.Stop();
				// Volume rises with speed: wipeSpeed 0.2 gives 0.7, and 0.4 or more gives full volume.
				cleanSound.volume = Mathf.Clamp01(0.4f + wipeSpeed * 1.5f);
				cleanSound.Play();
				lastSoundTime = Time.realtimeSinceStartup + Random.Range(0f, 0.1f);
				lastWipeDistance = 0;
			}
			else
			{
				lastWipeDistance += direction.x;
			}
			// Zero components keep the previous value, so a frame with no movement does not hide
			// the next reversal.
			lastDirection.x = direction.x != 0 ? direction.x : lastDirection.x;
			lastDirection.y = direction.y != 0 ? direction.y : lastDirection.y;
			if (touchObject != null)
			{
				touchObject.SetActive(true);
				touchObject.transform.GetChild(0).position = GetTouchPosition();
			}
			towelRenderer.enabled = false;
			if (fillAmount <= 0)
			{
				// Raised on every wipe frame while the dirt stays at zero, not only once.
				onPrepareEvent.Invoke();
			}
		}

		public override void OnDrop()
		{
			if (touchObject != null)
			{
				touchObject.transform.GetChild(0).localPosition = Vector3.zero;
				touchObject.transform.GetChild(1).localPosition = Vector3.zero;
				touchObject.SetActive(false);
			}
			towelRenderer.enabled = true;
		}

		protected float FillAmount
		{
			get { return fillAmount; }
			set
			{
				float oldValue = fillAmount;
				fillAmount = Mathf.Clamp01(value);
				if (anim != null && anim.Length > 0)
				{
					foreach (Animator animator in anim)
					{
						if (animator != null && animator.gameObject.activeInHierarchy)
						{
							if (fillAmount > 0)
							{
								animator.speed = 0f;
								animator.Play("Fill", 0, fillAmount);
								// Compares the unclamped new value with the old one, so each
								// quarter mark plays the partial sound once as the dirt level
								// crosses it downward.
								if ((oldValue > 0.75f && value <= 0.75f) || (oldValue > 0.5f && value <= 0.5f) || (oldValue > 0.25f && value <= 0.25f))
								{
									SoundsManager.PlaySound(SoundsName.table_clean_partial);
								}
							}
							else
							{
								if (oldValue > 0 && value <= 0)
								{
									SoundsManager.PlaySound(SoundsName.table_clean_finished);
								}
								animator.speed = 1f;
								// Starts the Clean animation only if neither Clean nor Normal is
								// already current, so repeated zero values do not restart it.
								if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Clean"))
								{
									if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Normal"))
									{
										animator.Play("Clean", 0, 0f);
									}
								}
							}
							// Applies the Play call at once even though speed is zero.
							animator.Update(0);
						}
					}
				}
			}
		}

		public static void UpdateDirt()
		{
			instance.FillAmount = BMUserCareer.Dirt;
			if (Tutorial.availableDirt && instance.fillAmount > 0 && !Tutorial.IsActive())
			{
				Tutorial.StartTutorial(Tutorial.Type.Dirt);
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
