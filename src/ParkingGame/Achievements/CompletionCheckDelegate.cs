/*
 * Predicate that takes an achievement and statistics data and returns a bool completion result.
 */
using ParkingGame.Statistics;

namespace ParkingGame.Achievements {
    public delegate bool CompletionCheckDelegate(Achievement achievement, StatisticsData stats);
}
