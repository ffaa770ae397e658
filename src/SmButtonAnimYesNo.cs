/*
 * Scales a button with 0.5-second tweens that ignore Time.timeScale, so they also run while the
 * game is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GalleNo.FoodTruck
{
	public class SmButtonAnimYesNo : MonoBehaviour
	{
		private RectTransform rect;

		void Awake()
		{
			rect = GetComponent<RectTransform>();
		}

		public void ZoomIn()
		{
			// Default zoom is 110%.
			ZoomIn(1.1f);
		}

		public void ZoomIn(float scale)
		{
			rect.DOScale(scale, 0.5f).SetUpdate(true);
		}

		public void ZoomOut()
		{
			rect.DOScale(1f, 0.5f).SetUpdate(true);
		}

		public void ResetScale()
		{
			rect.DOScale(1f, 0.5f).SetUpdate(true);
		}
	}
}
