/*
 * The plainest checkpoint extension, beside an ExtendableCheckpoint: once the vehicle stands on
 * the spot it counts down on the CheckPointCounter (registered meanwhile; StopExtension cancels
 * it), then shows "GO!", becomes active and raises ExtensionStarted, and after goTime clears the
 * text and raises ExtensionEnded. Rewind replays its two flags and resumes from them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CheckpointCountdownExtension : MonoBehaviour, ICheckpointExtension
{
	public int countdownSeconds = 3;
	public float goTime = 1f;

	public event Action ExtensionStarted;
	public event Action ExtensionEnded;

	public bool IsRegistered { get; private set; }
	public bool IsActive { get; private set; }

	public void StartExtension()
	{
		IsRegistered = true;
		StartCoroutine(Countdown(countdownSeconds));
	}

	public void StopExtension()
	{
		CleanForRewind();
		IsRegistered = false;
		IsActive = false;
	}

	/// <summary>
	/// Counts seconds down to "GO!"; an extension that is already active only shows "GO!" again.
	/// </summary>
	IEnumerator Countdown(int seconds)
	{
		CheckPointCounter.instance.SetFontActive(true);
		for (int second = seconds; second > 0; second--)
		{
			CheckPointCounter.instance.SetText(second.ToString());
			yield return new WaitForSeconds(1f);
		}
		CheckPointCounter.instance.SetText("GO!");
		if (!IsActive)
		{
			IsActive = true;
			ExtensionStarted?.Invoke();
		}
		yield return new WaitForSeconds(goTime);
		CheckPointCounter.instance.SetText(string.Empty);
		IsActive = false;
		IsRegistered = false;
		ExtensionEnded?.Invoke();
	}

	public void CleanForRewind()
	{
		StopAllCoroutines();
		CheckPointCounter.instance.SetText(string.Empty);
	}

	public void ResetState(bool isActive, bool isRegistered)
	{
		IsActive = isActive;
		IsRegistered = isRegistered;
	}

	/// <summary>
	/// Rewinding ended: a countdown that was running starts again, a "GO!" that was showing
	/// finishes.
	/// </summary>
	public void ResetState()
	{
		if (IsRegistered)
		{
			StartCoroutine(Countdown(IsActive ? 0 : countdownSeconds));
		}
	}

	public void ResetObjectState()
	{
		StopExtension();
	}

	public void ElementParametersSaving(Dictionary<object, object> elementParameters)
	{
		elementParameters["countdownSeconds"] = countdownSeconds;
	}

	public void ElementParametersLoaded(Dictionary<object, object> elementParameters)
	{
		object value;
		if (elementParameters.TryGetValue("countdownSeconds", out value))
		{
			countdownSeconds = (int)value;
		}
	}
}
