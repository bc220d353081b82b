/*
 * The on-screen gear stick with two positions, 0 reverse and 1 drive (the start). Each position
 * is sent to PlayerInput as GearDown or GearUp; the player's input moves it a step up or down.
 */
using ParkingGame.Gameplay;
using UnityEngine;

public class GearStick : MonoBehaviour
{
	public int State { get; private set; } = 1;

	public void IncreaseState()
	{
		State = 1;
		CallEvent();
	}

	public void DecreaseState()
	{
		State = 0;
		CallEvent();
	}

	public void CallEvent()
	{
		PlayerInput.Instance.RegisterAction(State == 0 ? PlayerInput.InputActions.GearDown : PlayerInput.InputActions.GearUp);
	}
}
