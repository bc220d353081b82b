/*
 * The saved result of one level: whether it was completed.
 */
namespace ParkingGame.Scoring
{
	public class LevelScoreData
	{
		public enum ScoreState { NOT_COMPLETED, COMPLETED }

		public ScoreState LevelState { get; private set; }

		public LevelScoreData(ScoreState levelState)
		{
			LevelState = levelState;
		}
	}
}
