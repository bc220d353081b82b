/*
 * Plays the resume countdown on countdownText: countdownSeconds, 2, 1 in real time (the level is
 * paused meanwhile), then hides it and raises CountdownFinished. CancelCountDown (called by the
 * host or a pause control) stops it and raises CountdownCanceled.
 */
using System;
using UnityEngine;

public class MessageManager : MonoBehaviour
{
	public static MessageManager Instance { get; private set; }

	public exSpriteFont countdownText;
	public int countdownSeconds = 3;

	public event Action CountdownFinished;
	public event Action CountdownCanceled;

	float timeLeft;

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (timeLeft <= 0)
		{
			return;
		}
		timeLeft -= Time.unscaledDeltaTime;
		if (timeLeft > 0)
		{
			ShowCount();
		}
		else
		{
			countdownText.gameObject.SetActive(false);
			if (CountdownFinished != null)
			{
				CountdownFinished();
			}
		}
	}
	#endregion

	public void PlayCountDown()
	{
		timeLeft = countdownSeconds;
		ShowCount();
	}

	public void CancelCountDown()
	{
		if (timeLeft <= 0)
		{
			return;
		}
		timeLeft = 0;
		countdownText.gameObject.SetActive(false);
		if (CountdownCanceled != null)
		{
			CountdownCanceled();
		}
	}

	void ShowCount()
	{
		countdownText.gameObject.SetActive(true);
		countdownText.text = Mathf.CeilToInt(timeLeft).ToString();
		countdownText.Commit();
	}
}
