/*
 * The player's statistics that achievement checks read.
 */
namespace ParkingGame.Statistics
{
	public class StatisticsData
	{
	}
}
