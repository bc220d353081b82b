/*
 * Starts the fire-patrol level as a player would: the truck drives to the fire it is sent to,
 * stands until the fire is out, then waits until the time runs out. Prints what the game counted.
 */
using System;
using ParkingGame.FirePatrol;
using ParkingGame.Gameplay;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		FireLevel.Register();
		FireLevel.Load();
		FireLevel.PutOutCurrentFire();
		Console.WriteLine("Fire put out: " + FirePatrolSystem.Instance.AchievedPatrolPoints + " point(s), next fire at " + FirePatrolSystem.Instance.currentPatrolPoint.name + ", " + FirePatrolSystem.Instance.TimeLeft + " s left");

		while (GameManager.Instance.State == GameState.Playing)
		{
			Host.Step();
		}
		Host.Run(GameManager.Instance.endGameAnimationTime);

		ResultsFirePatrol results = ResultsFirePatrol.Instance;
		Console.WriteLine("Time is up after " + GameManager.Instance.ElapsedTime.ToString("0.0") + " s of play");
		Console.WriteLine("Points: " + results.achievedPoints.text + ", best: " + results.bestPoints.text + " (" + results.highScoreDiff.text + ", new record: " + results.newRecord.activeSelf + ")");
		Console.WriteLine("Best kept in PlayerPrefs: " + PlayerPrefs.GetInt(FirePatrolSystem.key_pref_achievedPatrolPointsBest));
		Console.WriteLine("Result: " + GameManager.Instance.Result + ", state: " + GameManager.Instance.State);
	}
}
