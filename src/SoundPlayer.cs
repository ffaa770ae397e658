/*
 * Plays the sound named in the inspector, for example from a UI event.
 */
using UnityEngine;

namespace GalleNo.FoodTruck
{
	public class SoundPlayer : MonoBehaviour
	{
		public string soundName;

		public void Play()
		{
			SoundsManager.PlaySound(soundName);
		}
	}
}
