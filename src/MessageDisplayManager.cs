/*
 * Shows one on-screen text message on messageText (a child object): it appears after a delay,
 * stays for the given duration in game time, then hides. A new message replaces the current one.
 */
using UnityEngine;

public class MessageDisplayManager : MonoBehaviour
{
	public static MessageDisplayManager Instance { get; private set; }

	public exSpriteFont messageText;

	float delayLeft;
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
		delayLeft -= Time.deltaTime;
		timeLeft -= Time.deltaTime;
		messageText.gameObject.SetActive(delayLeft <= 0 && timeLeft > 0);
	}
	#endregion

	public void DisplayMessage(string message, MessageStyle style, float delay, float duration)
	{
		messageText.text = style.uppercase ? message.ToUpper() : message;
		messageText.topColor = style.color;
		messageText.botColor = style.color;
		messageText.Commit();
		messageText.gameObject.SetActive(false);
		delayLeft = delay;
		timeLeft = delay + duration;
	}
}
