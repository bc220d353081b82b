/*
 * A condition on a button whose answer comes later: pressing the button starts the check, and the
 * subclass reports the outcome with ConditionFullfilled or ConditionFailed, which raise the matching
 * event with this condition.
 */
using System;

public abstract class ButtonConditionAsync : ButtonCommand
{
	public event Action<ButtonConditionAsync> ConditionFullfilledEvent;
	public event Action<ButtonConditionAsync> ConditionFailedEvent;

	protected override void HandlePressed(Button button)
	{
		CheckCondition();
	}

	protected abstract void CheckCondition();

	protected void ConditionFullfilled()
	{
		ConditionFullfilledEvent?.Invoke(this);
	}

	protected void ConditionFailed()
	{
		ConditionFailedEvent?.Invoke(this);
	}
}
