/*
 * Runs one level: adds the level's objects from Resources ("Levels/<LevelName>") and places its
 * elements by their saved parameters, spawns the player's vehicle from Resources
 * ("Vehicles/<VehicleType>") at this object's pose, measures it and registers it for rewind, and
 * walks the GameState from waiting for the player through playing to the end-game animation.
 * Holds the level clocks, pause and restart, and records a finished level in the saved scores.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using ParkingGame.GameConfiguration;
using Settings;

namespace ParkingGame.Gameplay
{
	public class GameManager : MonoBehaviour
	{
		public static event Action InstanceInit;
		public static GameManager Instance { get; private set; }

		public event Action VehicleLoaded;
		public event Action LevelLoaded;
		public event Action GameStarted;
		public event Action GameRestart;
		public event Action EndGameAnimationStarted;
		public event Action GameFinished;

		/// <summary>
		/// Seconds (scaled) between EndGameAnimationStarted and GameFinished.
		/// </summary>
		public float endGameAnimationTime = 2f;

		/// <summary>
		/// While set, ElapsedTime_v2 stands still; ElapsedTime keeps counting.
		/// </summary>
		public bool pauseTimeCalculations;

		public GameState State { get; private set; }
		public GameResult Result { get; private set; }
		public bool IsLevelLoaded { get; private set; }
		public bool IsPaused { get; private set; }
		public bool IsGameStarted { get { return State == GameState.Playing; } }
		public float ElapsedTime { get; private set; }
		public float ElapsedTime_v2 { get; private set; }
		public int LevelIndex { get; private set; }

		public Vehicle Vehicle { get; private set; }
		public Trailer Trailer { get { return Trailers != null ? Trailers[0] : null; } }
		/// <summary>
		/// The vehicle's trailers in hierarchy order; null when it has none.
		/// </summary>
		public Trailer[] Trailers { get; private set; }
		public VehicleSize VehicleSize { get; private set; }

		/// <summary>
		/// Every transform of the spawned vehicle with its local pose at the start, for a restart.
		/// </summary>
		Transform[] vehicleTransforms;
		Vector3[] startPositions;
		Quaternion[] startRotations;

		IEnumerator endGameAnimation;

		#region Unity methods
		void Awake()
		{
			Instance = this;
			State = GameState.LoadingUnityScene;

			InstanceInit?.Invoke();
		}

		void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		void Update()
		{
			// The level loads on the first frame, after every object of the scene ran its Start.
			if (State == GameState.LoadingUnityScene)
			{
				LoadLevel();
				return;
			}

			if (State == GameState.WaitingForPlayer && Vehicle.Velocity > 0.1f)
			{
				State = GameState.Playing;
				GameStarted?.Invoke();
			}

			if (State == GameState.Playing)
			{
				ElapsedTime += Time.deltaTime;

				if (!pauseTimeCalculations)
				{
					ElapsedTime_v2 += Time.deltaTime;
				}
			}
		}
		#endregion

		void LoadLevel()
		{
			State = GameState.LoadingLevel;

			LevelSettings settings = GameSettings.Instance.levelSettings;
			GameSettings.Instance.loadedLevelSettings = settings.Clone();
			LevelIndex = GameConfigDataManager.Instance.GetModeConfig(settings.GameMode).LevelNames.IndexOf(settings.LevelName);

			LoadLevelObjects(settings.LevelName);
			SpawnVehicle(settings.VehicleType);
			VehicleLoaded?.Invoke();

			FinishLoading();
		}

		/// <summary>
		/// Instantiates the level asset, then hands each instanced element the saved parameters that
		/// its element in the asset carries (a dictionary is not serialized, so Instantiate leaves it
		/// out). A level without an asset keeps what its scene holds.
		/// </summary>
		void LoadLevelObjects(string levelName)
		{
			GameObject level = Resources.Load<GameObject>("Levels/" + levelName);
			if (level == null)
			{
				return;
			}

			LevelElement[] saved = level.GetComponentsInChildren<LevelElement>(true);
			LevelElement[] elements = Instantiate(level).GetComponentsInChildren<LevelElement>(true);
			for (int i = 0; i < elements.Length; i++)
			{
				if (saved[i].elementParameters != null)
				{
					elements[i].LoadElementParameters(saved[i].elementParameters);
				}
			}
		}

		void SpawnVehicle(VehicleType vehicleType)
		{
			GameObject prefab = Resources.Load<GameObject>("Vehicles/" + vehicleType);
			GameObject vehicleRoot = Instantiate(prefab);
			vehicleRoot.transform.position = Vector3.zero;
			vehicleRoot.transform.rotation = Quaternion.identity;

			Vehicle = vehicleRoot.GetComponentInChildren<Vehicle>();
			Trailers = vehicleRoot.GetComponentsInChildren<Trailer>();
			if (Trailers.Length == 0)
			{
				Trailers = null;
			}

			// Measured at the origin, so the bounds are in the vehicle root's space.
			VehicleSize = new VehicleSize();
			VehicleSize.totalBounds = Util.CalculateObjectBounds(vehicleRoot);
			VehicleSize.cabBounds = Util.CalculateObjectBounds(Vehicle.gameObject);
			VehicleSize.trailersBounds = new Bounds[Trailers != null ? Trailers.Length : 0];
			for (int i = 0; i < VehicleSize.trailersBounds.Length; i++)
			{
				VehicleSize.trailersBounds[i] = Util.CalculateObjectBounds(Trailers[i].gameObject);
			}

			vehicleRoot.transform.position = transform.position;
			vehicleRoot.transform.rotation = transform.rotation;

			vehicleTransforms = vehicleRoot.GetComponentsInChildren<Transform>(true);
			startPositions = new Vector3[vehicleTransforms.Length];
			startRotations = new Quaternion[vehicleTransforms.Length];
			for (int i = 0; i < vehicleTransforms.Length; i++)
			{
				startPositions[i] = vehicleTransforms[i].localPosition;
				startRotations[i] = vehicleTransforms[i].localRotation;
			}
			Vehicle.ResetMotion();

			if (GameStateRecorder.Instance != null && GameStateRecorder.Instance.RecordingEnabled)
			{
				GameStateRecorder.Instance.RegisterRecorder(new VehicleStateRecorder(Vehicle, vehicleTransforms));
			}
		}

		void FinishLoading()
		{
			ElapsedTime = 0f;
			ElapsedTime_v2 = 0f;
			pauseTimeCalculations = false;
			State = GameState.WaitingForPlayer;
			IsLevelLoaded = true;

			LevelLoaded?.Invoke();
		}

		/// <summary>
		/// Plays the level again from its start: every level element and the vehicle go back to their
		/// first state, then the vehicle and the level count as loaded again.
		/// </summary>
		public void RestartLevel()
		{
			State = GameState.RestartingLevel;
			if (endGameAnimation != null)
			{
				StopCoroutine(endGameAnimation);
				endGameAnimation = null;
			}
			PauseLevel(false);

			GameRestart?.Invoke();

			foreach (LevelElement element in FindObjectsOfType<LevelElement>())
			{
				element.ResetObjectState();
			}

			for (int i = 0; i < vehicleTransforms.Length; i++)
			{
				vehicleTransforms[i].localPosition = startPositions[i];
				vehicleTransforms[i].localRotation = startRotations[i];
			}
			Vehicle.ResetMotion();
			VehicleLoaded?.Invoke();

			FinishLoading();
		}

		public void PauseLevel(bool pause)
		{
			IsPaused = pause;
			Time.timeScale = pause ? 0f : 1f;
		}

		/// <summary>
		/// Ends the played level; later calls while the end is running are ignored.
		/// </summary>
		public void PlayEndGameAnimation(GameResult result = GameResult.Finished)
		{
			if (State != GameState.Playing)
			{
				return;
			}

			State = GameState.EndGameAnimation;
			Result = result;
			EndGameAnimationStarted?.Invoke();

			endGameAnimation = EndGameAnimation();
			StartCoroutine(endGameAnimation);
		}

		IEnumerator EndGameAnimation()
		{
			yield return new WaitForSeconds(endGameAnimationTime);

			endGameAnimation = null;
			State = GameState.EndGameScreen;
			if (Result == GameResult.Finished)
			{
				LevelScoreDataManager.Instance.SaveLevelCompleted(GameSettings.Instance.loadedLevelSettings, ElapsedTime);
			}

			GameFinished?.Invoke();
		}

		/// <summary>
		/// Name of the level after levelIndex in the mode's level list; past the last level it moves
		/// on to the first level of the next mode, or back to the first mode.
		/// </summary>
		public string GetNextLevelName(ref GameMode mode, int levelIndex)
		{
			List<string> levels = GameConfigDataManager.Instance.GetModeConfig(mode).LevelNames;
			if (levelIndex + 1 < levels.Count)
			{
				return levels[levelIndex + 1];
			}

			mode = Enum.IsDefined(typeof(GameMode), mode + 1) ? mode + 1 : 0;
			return GameConfigDataManager.Instance.GetModeConfig(mode).LevelNames[0];
		}
	}
}
