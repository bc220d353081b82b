/*
 * Leaderboards of the platform's game center, available while the player is signed in.
 */
namespace ParkingGame
{
	public class LeaderboardManager
	{
		public static LeaderboardManager Instance { get; } = new LeaderboardManager();

		public bool IsLeaderboardsAvailable()
		{
			return Leaderboards.Available;
		}
	}
}
