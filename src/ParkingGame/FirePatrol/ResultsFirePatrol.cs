/*
 * Result screen of the fire patrol mode: writes the achieved and best points and the gain over
 * the previous best to its texts, and shows newRecord only for a new high score. It sits on an
 * object that is active before the result menu opens, so Instance is set in time.
 */
using UnityEngine;

namespace ParkingGame.FirePatrol
{
	public class ResultsFirePatrol : MonoBehaviour
	{
		public static ResultsFirePatrol Instance { get; private set; }

		public exSpriteFont achievedPoints;
		public exSpriteFont bestPoints;
		public exSpriteFont highScoreDiff;
		public GameObject newRecord;

		#region Unity methods
		void Awake()
		{
			Instance = this;
		}
		#endregion

		public void SetResoults(int points, int best, bool isHighScore, int diff)
		{
			SetText(achievedPoints, points.ToString());
			SetText(bestPoints, best.ToString());
			SetText(highScoreDiff, "+" + diff);
			newRecord.SetActive(isHighScore);
		}

		void SetText(exSpriteFont font, string text)
		{
			font.text = text;
			font.Commit();
		}
	}
}
