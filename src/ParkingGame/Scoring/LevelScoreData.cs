/*
 * The saved result of one level: whether it was completed and its best time in seconds.
 */
namespace ParkingGame.Scoring
{
	public class LevelScoreData
	{
		public enum ScoreState { NOT_COMPLETED, COMPLETED }

		public string LevelName { get; private set; }
		public ScoreState LevelState { get; private set; }
		public float BestTime { get; private set; }

		public LevelScoreData(string levelName, ScoreState levelState, float bestTime)
		{
			LevelName = levelName;
			LevelState = levelState;
			BestTime = bestTime;
		}
	}
}
