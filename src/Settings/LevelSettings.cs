/*
 * What a level is played with: mode, difficulty, vehicle, level name and the scenery it is set in
 * (a name holding "Night" for night scenery; the scene builder sets it).
 */
namespace Settings
{
	public class LevelSettings
	{
		public GameMode GameMode { get; set; }
		public GameDifficulty GameDifficulty { get; set; }
		public VehicleType VehicleType { get; set; }
		public string LevelName { get; set; } = "";
		public string SceneryName { get; set; } = "";

		public bool IsModeSandbox()
		{
			return GameMode == GameMode.Sandbox;
		}

		public LevelSettings Clone()
		{
			return (LevelSettings)MemberwiseClone();
		}
	}
}
