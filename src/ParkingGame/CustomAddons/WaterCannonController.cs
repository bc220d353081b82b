/*
 * The fire truck's water cannon. RunCannonAnimation turns the cannon to the water hit point,
 * sprays and swings the car camera to the stop's camera pose (its local Y and X angles become the
 * camera yaw and pitch, its distance to the vehicle the camera distance; inverted yaw turns the
 * other way round). Stopping ends the spray and puts the camera back behind the vehicle. It moves
 * the car camera itself, not through CameraSettingsManager, whose CameraPositionChanged would
 * make the fire patrol show its arrow while the truck stands in the target's zone.
 */
using System.Collections;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.CustomAddons
{
	public class WaterCannonController : MonoBehaviour
	{
		public Transform cannon;
		public ParticleSystem water;
		/// <summary>
		/// Progress per second of the camera move: 1 takes about a second.
		/// </summary>
		public float camAnimSpeed = 1f;

		public void RunCannonAnimation(Transform waterHit, bool stop, Transform cameraTrans, bool invertCameraRotation)
		{
			StopAllCoroutines();
			if (stop)
			{
				water.Stop();
				CameraSettingsManager.Instance.CarCamera.ApplyPosition(RelativeCameraPosition.Back);
				return;
			}
			cannon.rotation = Quaternion.LookRotation(waterHit.position - cannon.position);
			water.Play();
			StartCoroutine(MoveCamera(cameraTrans, invertCameraRotation));
		}

		IEnumerator MoveCamera(Transform cameraTrans, bool invertCameraRotation)
		{
			CarCameras cam = CameraSettingsManager.Instance.CarCamera;
			float startYaw = cam.yawAngle;
			float startPitch = cam.pitchAngle;
			float startDistance = cam.distance;
			float yaw = cameraTrans.localEulerAngles.y - (invertCameraRotation ? 360f : 0f);
			float pitch = cameraTrans.localEulerAngles.x;
			float distance = Vector3.Distance(cameraTrans.position, GameManager.Instance.Vehicle.transform.position);
			for (float progress = 0f; progress < 1f; )
			{
				progress += Time.deltaTime * camAnimSpeed;
				cam.yawAngle = Mathf.Lerp(startYaw, yaw, progress);
				cam.pitchAngle = Mathf.Lerp(startPitch, pitch, progress);
				cam.distance = Mathf.Lerp(startDistance, distance, progress);
				yield return null;
			}
		}
	}
}
