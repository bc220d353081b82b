/*
 * The settings of the level to load (levelSettings, filled by the menus before loading) and of the
 * level that is loaded (loadedLevelSettings, a copy the game manager takes when the level loads).
 */
namespace Settings
{
	public class GameSettings
	{
		public static GameSettings Instance { get; } = new GameSettings();

		public LevelSettings levelSettings = new LevelSettings();
		public LevelSettings loadedLevelSettings = new LevelSettings();
	}
}
