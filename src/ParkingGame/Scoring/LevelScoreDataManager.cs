/*
 * Keeps level results in PlayerPrefs, one entry per mode, difficulty, vehicle and level: the best
 * time in milliseconds, absent (-1) while the level was never completed.
 */
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.GameConfiguration;
using Settings;

namespace ParkingGame.Scoring
{
	public class LevelScoreDataManager
	{
		public static LevelScoreDataManager Instance { get; } = new LevelScoreDataManager();

		/// <summary>
		/// Records a finished level; a time only replaces a slower best.
		/// </summary>
		public void SaveLevelCompleted(LevelSettings settings, float time)
		{
			string key = Key(settings.GameMode, settings.GameDifficulty, settings.VehicleType, settings.LevelName);
			int best = PlayerPrefs.GetInt(key, -1);
			int milliseconds = Mathf.RoundToInt(time * 1000f);
			if (best >= 0 && best <= milliseconds)
			{
				return;
			}

			PlayerPrefs.SetInt(key, milliseconds);
		}

		/// <summary>
		/// The results of every level of the mode, in play order.
		/// </summary>
		public List<LevelScoreData> LoadModeScores(GameMode mode, GameDifficulty difficulty, VehicleType vehicle)
		{
			List<LevelScoreData> scores = new List<LevelScoreData>();
			foreach (string levelName in GameConfigDataManager.Instance.GetModeConfig(mode).LevelNames)
			{
				int best = PlayerPrefs.GetInt(Key(mode, difficulty, vehicle, levelName), -1);
				LevelScoreData.ScoreState state = best < 0 ? LevelScoreData.ScoreState.NOT_COMPLETED : LevelScoreData.ScoreState.COMPLETED;
				scores.Add(new LevelScoreData(state));
			}
			return scores;
		}

		static string Key(GameMode mode, GameDifficulty difficulty, VehicleType vehicle, string levelName)
		{
			return "LevelScore_" + mode + "_" + difficulty + "_" + vehicle + "_" + levelName;
		}
	}
}
