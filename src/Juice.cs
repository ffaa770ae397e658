/*
 * A food container that shows its fill level by holding the Animator's "Fill" clip, at speed 0, at
 * normalized time FillAmount clamped to 0..1.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class Juice : BMFoodContainer
	{
		public Animator anim;

		private float fillAmount;
		public float FillAmount {
			get {
				return fillAmount;
			}
			set {
				fillAmount = Mathf.Clamp01 (value);
				if (anim != null) {
					anim.speed = 0;
					anim.Play ("Fill", 0, fillAmount);
				}
			}
		}

		public override void Awake() {
			base.Awake ();
			if (anim != null) {
				anim.speed = 0;
			}
		}
	}
}
