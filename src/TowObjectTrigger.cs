/*
 * Sits with a trigger collider on a tow object (or a child of it) and offers the object to the tow
 * button while the player's vehicle is there: it counts the vehicle-layer colliders of the player's
 * vehicle (cab and trailers) inside the trigger, signs the object up when the first enters and off
 * when the last leaves. Going busy takes the object off the button, so it is signed up again when it
 * is hooked, released or (after a rewind) free again with the vehicle still inside.
 */
using UnityEngine;
using ParkingGame.Gameplay;

public class TowObjectTrigger : MonoBehaviour
{
	private TowObject towObject;
	private int vehicleLayer;
	private int collidersInside;

	#region Unity methods
	void Start()
	{
		towObject = GetComponentInParent<TowObject>();
		vehicleLayer = LayerMask.NameToLayer("Vehicle");

		towObject.TowStateChanged += HandleTowStateChanged;
	}

	void OnTriggerEnter(Collider other)
	{
		if (IsPlayerVehicle(other))
		{
			collidersInside++;
			if (collidersInside == 1)
			{
				towObject.SignUpToButton();
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (IsPlayerVehicle(other))
		{
			collidersInside--;
			if (collidersInside == 0)
			{
				towObject.UnregisterFromButton();
			}
		}
	}
	#endregion

	/// <summary>
	/// The spawned vehicle's root holds the cab and its trailers.
	/// </summary>
	bool IsPlayerVehicle(Collider other)
	{
		return other.gameObject.layer == vehicleLayer && other.transform.root == GameManager.Instance.Vehicle.transform.root;
	}

	void HandleTowStateChanged(TowedObjectState previousState, TowedObjectState newState)
	{
		if (collidersInside > 0 && newState != TowedObjectState.Busy && newState != TowedObjectState.Unitialized)
		{
			towObject.SignUpToButton();
		}
	}
}
