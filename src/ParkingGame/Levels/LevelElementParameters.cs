/*
 * Keys for per-element level settings; MinimumPerformanceClass is the only one.
 */
namespace ParkingGame.Levels {
    public enum LevelElementParameters {
        MinimumPerformanceClass
    }
}
