/*
 * Time rewind. While the level is played it advances its own clock and has every registered
 * IObjectStateRecorder record a frame; a rewind stops the game time and runs the clock back on
 * unscaled time (at most bufferLengthSeconds behind where it started, never below 0), setting each
 * recorder to that time, until StopRewind returns to recording from there and gives the game time
 * back, unless the level is paused. Enabled by the remote parameter ENABLE_TIME_REWIND.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ParkingGame.Gameplay;

public class GameStateRecorder : MonoBehaviour
{
	public enum RecorderState
	{
		Recording,
		Rewinding
	}

	public static GameStateRecorder Instance { get; private set; }

	public event Action<RecorderState> StateChanged;

	public float bufferLengthSeconds = 10f;

	public bool RecordingEnabled { get; private set; }
	public RecorderState State { get; private set; }
	public float RecorderTime { get; private set; }

	readonly List<IObjectStateRecorder> recorders = new List<IObjectStateRecorder>();
	float rewindLimit;

	#region Unity methods
	void Awake()
	{
		Instance = this;
		RecordingEnabled = PluginManagerUtil.GetRemoteParamBool(RemoteParamName.ENABLE_TIME_REWIND.ToString(), true);
	}

	void Start()
	{
		GameManager.Instance.GameRestart += HandleGameRestart;
	}

	void OnDestroy()
	{
		if (GameManager.Instance != null)
		{
			GameManager.Instance.GameRestart -= HandleGameRestart;
		}
	}

	void Update()
	{
		if (State == RecorderState.Rewinding)
		{
			RecorderTime = Mathf.Max(RecorderTime - Time.unscaledDeltaTime, rewindLimit);
			foreach (IObjectStateRecorder recorder in recorders)
			{
				recorder.SetFrame(RecorderTime);
			}
		}
		else if (GameManager.Instance.IsGameStarted && !GameManager.Instance.IsPaused)
		{
			RecorderTime += Time.deltaTime;
			foreach (IObjectStateRecorder recorder in recorders)
			{
				recorder.RecordFrame(RecorderTime);
			}
		}
	}
	#endregion

	public void RegisterRecorder(IObjectStateRecorder recorder)
	{
		recorder.InitObject(bufferLengthSeconds);
		recorders.Add(recorder);
	}

	public void DeregisterRecorder(IObjectStateRecorder recorder)
	{
		recorders.Remove(recorder);
	}

	/// <summary>
	/// The rewind button: runs the clock back while the level is played.
	/// </summary>
	public void StartRewind()
	{
		if (!RecordingEnabled || State == RecorderState.Rewinding || !GameManager.Instance.IsGameStarted)
		{
			return;
		}

		rewindLimit = Mathf.Max(RecorderTime - bufferLengthSeconds, 0f);
		State = RecorderState.Rewinding;
		Time.timeScale = 0f;
		foreach (IObjectStateRecorder recorder in recorders)
		{
			recorder.StartRewind(RecorderTime);
		}
		StateChanged?.Invoke(State);
	}

	public void StopRewind()
	{
		if (State != RecorderState.Rewinding)
		{
			return;
		}

		State = RecorderState.Recording;
		Time.timeScale = GameManager.Instance.IsPaused ? 0f : 1f;
		foreach (IObjectStateRecorder recorder in recorders)
		{
			recorder.StopRewind(RecorderTime);
		}
		StateChanged?.Invoke(State);
	}

	void HandleGameRestart()
	{
		StopRewind();
		RecorderTime = 0f;
		foreach (IObjectStateRecorder recorder in recorders)
		{
			recorder.Reset();
		}
	}
}
