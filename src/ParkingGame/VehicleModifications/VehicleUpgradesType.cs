/*
 * Kinds of vehicle upgrade; UnityCarUpgrade is the only one.
 */
namespace ParkingGame.VehicleModifications {
    public enum VehicleUpgradesType {
        UnityCarUpgrade,
    }
}
