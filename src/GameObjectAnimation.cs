/*
 * Tweens its object's local scale from 0 to 1 (a pop) over animationTime, after startDelay,
 * forward or in reverse. Runs on unscaled time, so menus and HUD animate while the level is
 * paused. AnimationFinished is raised from Update on the frame the playback ends, never inside
 * Play.
 */
using System;
using UnityEngine;

public class GameObjectAnimation : MonoBehaviour
{
	public float animationTime = 0.5f;
	public float startDelay;

	public event Action<GameObjectAnimation> AnimationFinished;

	public bool IsPlaying { get; private set; }
	public float CurrentTime { get; private set; }

	bool reverse;
	float delayLeft;

	#region Unity methods
	void Update()
	{
		if (!IsPlaying)
		{
			return;
		}
		if (delayLeft > 0)
		{
			delayLeft -= Time.unscaledDeltaTime;
			return;
		}
		CurrentTime = Mathf.Min(CurrentTime + Time.unscaledDeltaTime, animationTime);
		Apply();
		if (CurrentTime >= animationTime)
		{
			IsPlaying = false;
			if (AnimationFinished != null)
			{
				AnimationFinished(this);
			}
		}
	}
	#endregion

	/// <summary>
	/// Plays from time (seconds into the playback) on.
	/// </summary>
	public void Play(float time = 0)
	{
		Begin(false, time);
	}

	public void PlayReverse(float time = 0)
	{
		Begin(true, time);
	}

	/// <summary>
	/// Puts the object back to the start pose; a running playback goes on from there (Stop ends it).
	/// </summary>
	public void Rewind()
	{
		reverse = false;
		CurrentTime = 0;
		Apply();
	}

	public void Stop()
	{
		IsPlaying = false;
	}

	void Begin(bool backwards, float time)
	{
		reverse = backwards;
		CurrentTime = time;
		delayLeft = startDelay;
		IsPlaying = true;
	}

	/// <summary>
	/// Puts the object at the pose of CurrentTime in the playing direction.
	/// </summary>
	void Apply()
	{
		float t = animationTime > 0 ? CurrentTime / animationTime : 1;
		transform.localScale = Vector3.one * (reverse ? 1 - t : t);
	}
}
