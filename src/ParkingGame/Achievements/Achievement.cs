/*
 * An achievement, checked by a CompletionCheckDelegate against the player's statistics.
 */
namespace ParkingGame.Achievements
{
	public class Achievement
	{
	}
}
