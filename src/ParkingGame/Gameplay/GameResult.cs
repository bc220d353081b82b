/*
 * Outcome of a played level: Finished or Failed.
 */
namespace ParkingGame.Gameplay {
    public enum GameResult {
        Finished,
        Failed
    }
}
