/*
 * Holds the scene names shared by loading and registration. Scenes.RegisterStart registers
 * builders under Init, MainMenu and MenuBar, and Program loads Init and then waits until MainMenu
 * is the active scene.
 */
namespace GalleNo.FoodTruck
{
	/// <summary>
	/// Names of the game's scenes, as passed to SceneManager.
	/// </summary>
	public static class BMScenesList
	{
		/// <summary>
		/// Registration and LoadScene both read these constants, so changing a value changes both
		/// keys together.
		/// </summary>
		public const string Init = "Init";
		public const string MainMenu = "MainMenu";
		public const string MenuBar = "MenuBar";
		public const string LevelSelect = "LevelSelect";
		public const string Loading = "Loading";
		public const string Gameplay = "Gameplay";
		public const string Goal = "Goal";
		public const string Pause = "Pause";
		public const string Score = "Score";
		public const string Settings = "Settings";
		public const string YesNo = "YesNo";
		public const string Console = "Console";
		public const string Achievements = "Achievements";
		public const string Statistics = "Statistics";
		public const string Decoration = "Decoration";
		public const string FoodUpgrade = "FoodUpgrade";
		public const string Congratulations = "Congratulations";
		public const string Encyklopedia = "Encyklopedia";
	}
}
