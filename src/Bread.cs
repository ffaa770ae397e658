/*
 * Behaves like Creator, except that dragging plays the bread grab sound.
 */
using GalleNo.FoodTruck;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace GalleNo.FoodTruck
{
	public class Bread : Creator
	{
		public override void OnGrabSound()
		{
			SoundsManager.PlaySound(SoundsName.grab_bread);
		}
	}
}
