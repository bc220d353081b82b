/*
 * Deactivates its game object in Start, and holds a helper that picks the vehicle type of the next
 * level.
 */
using UnityEngine;
using ParkingGame;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using Settings;

public class ComingSoonButtonDisabler : MonoBehaviour
{
	public bool state = false;
	
	#region Unity methods
	void Start()
	{
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
	}

	void HandleLevelDataReloaded()
	{
	}
	#endregion

	/// <summary>
	/// Returns the next level's own VehicleType when its config holds a defined enum value, else
	/// the mode config's VehicleType. It returns (VehicleType)(-1) when the mode config is missing
	/// or neither value is defined.
	/// </summary>
	VehicleType nextLevelVechicleType()
	{
		GameModeConfig config = GameConfigDataManager.Instance.ModeConfig;
		if(config != null)
		{
			GameMode mode = GameSettings.Instance.levelSettings.GameMode;
			
			string levelName = GameManager.Instance.GetNextLevelName(ref mode, GameManager.Instance.LevelIndex);
			ModeLevelConfig levelConfig;
			if(config.LevelsConfig != null && config.LevelsConfig.TryGetValue(levelName, out levelConfig) && System.Enum.IsDefined(typeof(VehicleType), levelConfig.VehicleType))
			{
				return levelConfig.VehicleType;
			}
			
			if(System.Enum.IsDefined(typeof(VehicleType), config.VehicleType))
			{
				return config.VehicleType;
			}
		}
		return (VehicleType)(-1);
	}
}
