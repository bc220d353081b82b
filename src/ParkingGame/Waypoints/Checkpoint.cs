/*
 * A waypoint where the vehicle has to stand still inside the zone for checkpointTime seconds;
 * then it is visited and switches itself off until a level reset. Only the active waypoint counts
 * the parked time. Parking is checked in Update, because the subclasses declare their own LateUpdate.
 */
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Waypoints
{
	public class Checkpoint : Waypoint
	{
		/// <summary>
		/// Seconds the vehicle must stand in the zone.
		/// </summary>
		public float checkpointTime = 3f;
		/// <summary>
		/// Below this Vehicle.Velocity the vehicle counts as standing still.
		/// </summary>
		public float stoppedSpeed = 0.1f;

		private int collidersCount;
		private float parkedTime;

		public bool IsParkedInZone { get; private set; }

		#region Unity methods
		private void Update()
		{
			IsParkedInZone = collidersCount > 0 && GameManager.Instance.IsGameStarted
				&& WaypointManager.Instance.ActiveWaypoint == this && GameManager.Instance.Vehicle.Velocity < stoppedSpeed;
			parkedTime = IsParkedInZone ? parkedTime + Time.deltaTime : 0f;
			if (IsParkedInZone && parkedTime >= checkpointTime)
			{
				// The visit handlers still see the vehicle parked; LateUpdate then no longer does.
				VisitWaypoint();
				IsParkedInZone = false;
				enabled = false;
			}
		}

		public override void OnTriggerEnter(Collider collider)
		{
			// The vehicle and its trailers may bring several colliders.
			if (collider.gameObject.layer == vehicleLayer)
			{
				collidersCount++;
			}
		}

		public void OnTriggerExit(Collider collider)
		{
			// A reset clears the count while the vehicle may still be inside.
			if (collider.gameObject.layer == vehicleLayer && collidersCount > 0)
			{
				collidersCount--;
			}
		}
		#endregion

		public override void ResetObjectState()
		{
			base.ResetObjectState();
			collidersCount = 0;
			parkedTime = 0f;
			IsParkedInZone = false;
			enabled = true;
		}
	}
}
