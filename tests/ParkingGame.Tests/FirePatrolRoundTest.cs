/*
 * Plays one fire patrol round: putting out one fire scores 1 and play goes on; stepping until play
 * stops ends the round failed, showing 1 and saving 1 as the best.
 */
using ParkingGame.FirePatrol;
using ParkingGame.Gameplay;
using UnityEngine;
using Xunit;

public class FirePatrolRoundTest : GameTest
{
	[Fact]
	public void StoppingAtTheFireScoresAndTheRoundFailsWhenTimeRunsOut()
	{
		FireLevel.Register();
		FireLevel.Load();

		FireLevel.PutOutCurrentFire();
		Assert.Equal(1, FirePatrolSystem.Instance.AchievedPatrolPoints);
		Assert.Equal(GameState.Playing, GameManager.Instance.State);

		while (GameManager.Instance.State == GameState.Playing)
		{
			Host.Step();
		}
		Assert.Equal(GameResult.Failed, GameManager.Instance.Result);
		Assert.Equal("1", ResultsFirePatrol.Instance.achievedPoints.text);
		Assert.Equal(1, PlayerPrefs.GetInt(FirePatrolSystem.key_pref_achievedPatrolPointsBest));
	}
}
