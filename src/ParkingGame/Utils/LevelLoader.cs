/*
 * Loads the scene that plays the level described by GameSettings.levelSettings.
 */
namespace ParkingGame.Utils
{
	public static class LevelLoader
	{
		public static void LoadLevel(string scene)
		{
			UnitySceneManager.LoadScene(scene);
		}
	}
}
