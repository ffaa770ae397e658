/*
 * Loads the menu bar scene additively for the encyclopedia, unless it is already loaded.
 */
namespace GalleNo.FoodTruck
{
	public class EncyklopediaScreen : UIScreen
	{
		private void Awake()
		{
			if (!IsLoaded(BMScenesList.MenuBar))
			{
				LoadSceneAdditive(BMScenesList.MenuBar);
			}
		}

		public void Start()
		{
		}
	}
}
