/*
 * The car camera: orbits the player's vehicle at yawAngle/pitchAngle (degrees, relative to the
 * vehicle's heading) and distance, looking at it. Yaw 0 is behind the vehicle.
 */
using UnityEngine;
using ParkingGame.Gameplay;

namespace ParkingGame.Cameras
{
	public class CarCameras : MonoBehaviour
	{
		public Camera camera;

		public float yawAngle;
		public float pitchAngle = 20f;
		public float distance = 10f;

		#region Unity methods
		void LateUpdate()
		{
			if (GameManager.Instance.Vehicle == null)
			{
				return;
			}

			Transform target = GameManager.Instance.Vehicle.transform;
			Quaternion rotation = target.rotation * Quaternion.Euler(pitchAngle, yawAngle, 0f);
			camera.transform.position = target.position - rotation * Vector3.forward * distance;
			camera.transform.rotation = rotation;
		}
		#endregion

		/// <summary>
		/// Turns the camera to the side(s) of the vehicle the preset names, e.g. Back|Left.
		/// </summary>
		public void ApplyPosition(RelativeCameraPosition position)
		{
			if (position == RelativeCameraPosition.Free)
			{
				return;
			}

			float side = (Has(position, RelativeCameraPosition.Right) ? 1f : 0f) - (Has(position, RelativeCameraPosition.Left) ? 1f : 0f);
			float front = (Has(position, RelativeCameraPosition.Front) ? 1f : 0f) - (Has(position, RelativeCameraPosition.Back) ? 1f : 0f);
			yawAngle = Mathf.Atan2(-side, -front) * Mathf.Rad2Deg;
		}

		static bool Has(RelativeCameraPosition position, RelativeCameraPosition flag)
		{
			return (position & flag) != 0;
		}
	}
}
