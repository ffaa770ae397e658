/*
 * Button handler that switches to the encyclopedia scene, replacing the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GalleNo.FoodTruck
{
	public class ScoreScreenGoToEncyklopedia : MonoBehaviour
	{
		public void Click()
		{
			SceneManager.LoadScene(BMScenesList.Encyklopedia);
		}
	}
}
