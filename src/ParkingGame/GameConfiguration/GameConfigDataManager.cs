/*
 * The game configuration: each mode with its vehicle and its levels in play order, each level with
 * its vehicle. ModeConfig is the configuration of the mode in GameSettings.levelSettings.
 */
using System.Collections.Generic;
using Settings;

namespace ParkingGame.GameConfiguration
{
	public class GameConfigDataManager
	{
		public static GameConfigDataManager Instance { get; } = new GameConfigDataManager();

		readonly Dictionary<GameMode, GameModeConfig> modes = new Dictionary<GameMode, GameModeConfig>
		{
			{ GameMode.Dubai, new GameModeConfig(VehicleType.CAT660, "Level_1", VehicleType.CAT660, "Level_2", VehicleType.CAT660) },
			{ GameMode.Sandbox, new GameModeConfig(VehicleType.Fire_truck_v2,
				"FireLevel_1", VehicleType.Fire_truck_v2, "FireLevel_2", VehicleType.Fire_truck_v2, "FireLevel_3", VehicleType.Fire_truck_v2,
				"FireLevel_4", VehicleType.Fire_truck_v2, "FireLevel_5", VehicleType.Fire_truck_v2) },
		};

		public GameModeConfig ModeConfig
		{
			get { return GetModeConfig(GameSettings.Instance.levelSettings.GameMode); }
		}

		public GameModeConfig GetModeConfig(GameMode mode)
		{
			return modes[mode];
		}
	}
}
