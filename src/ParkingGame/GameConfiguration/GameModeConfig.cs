/*
 * One game mode: its vehicle, its level names in play order and each level's configuration by name.
 */
using System.Collections.Generic;

namespace ParkingGame.GameConfiguration
{
	public class GameModeConfig
	{
		public VehicleType VehicleType { get; private set; }
		public List<string> LevelNames { get; private set; }
		public Dictionary<string, ModeLevelConfig> LevelsConfig { get; private set; }

		/// <summary>
		/// levels alternates a level name and that level's VehicleType.
		/// </summary>
		public GameModeConfig(VehicleType vehicleType, params object[] levels)
		{
			VehicleType = vehicleType;
			LevelNames = new List<string>();
			LevelsConfig = new Dictionary<string, ModeLevelConfig>();
			for (int i = 0; i < levels.Length; i += 2)
			{
				LevelNames.Add((string)levels[i]);
				LevelsConfig[(string)levels[i]] = new ModeLevelConfig((VehicleType)levels[i + 1]);
			}
		}
	}
}
