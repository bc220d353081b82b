/*
 * One level of a game mode: the vehicle it is played with.
 */
namespace ParkingGame.GameConfiguration
{
	public class ModeLevelConfig
	{
		public VehicleType VehicleType { get; private set; }

		public ModeLevelConfig(VehicleType vehicleType)
		{
			VehicleType = vehicleType;
		}
	}
}
