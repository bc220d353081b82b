// Stand-in for the rate-this-app dialog plugin. Show opens the dialog (OpenEvent); the host then
// answers for the player with Answer: rated raises SuccessEvent, declined raises FailEvent.
using System;

public static class RateThisApp
{
	public static event Action OpenEvent;
	public static event Action FailEvent;
	public static event Action SuccessEvent;

	public static void Show()
	{
		OpenEvent?.Invoke();
	}

	public static void Answer(bool rated)
	{
		(rated ? SuccessEvent : FailEvent)?.Invoke();
	}
}
