// Stand-in for the platform's leaderboard service (game center): the host sets whether the player
// is signed in, i.e. whether leaderboards are available.
public static class Leaderboards
{
	public static bool Available;
}
