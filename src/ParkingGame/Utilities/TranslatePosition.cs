/*
 * Keeps a GUI object (a checkpoint's timer label) over a point of the world: the world target plus
 * an offset (one for the cab camera, one for the outside camera) is projected through the world
 * camera and the object is put on the same viewport spot of the GUI camera, guiCamDepthOffset in
 * front of it. With scaleWithDistance it shrinks as the point gets further from the world camera.
 */
using ParkingGame.Cameras;
using UnityEngine;

namespace ParkingGame.Utilities
{
	public class TranslatePosition : MonoBehaviour
	{
		public Camera guiCam;
		public Camera worldCam;
		public Transform worldTarget;
		public Vector3 targetOffsetCabCam;
		public Vector3 targetOffsetOutsideCam;
		public bool scaleWithDistance;
		public float guiCamDepthOffset;
		/// <summary>
		/// Distance from the world camera at which the object keeps its own scale.
		/// </summary>
		public float referenceDistance = 10f;

		Vector3 ownScale;

		#region Unity methods
		void Awake()
		{
			ownScale = transform.localScale;
		}

		void LateUpdate()
		{
			bool cab = CameraSettingsManager.Instance.CameraType == ParkingGame.Cameras.CameraType.Cabin;
			Vector3 point = worldTarget.position + (cab ? targetOffsetCabCam : targetOffsetOutsideCam);
			Vector3 viewport = worldCam.WorldToViewportPoint(point);
			viewport.z = guiCamDepthOffset;
			transform.position = guiCam.ViewportToWorldPoint(viewport);
			if (scaleWithDistance)
			{
				transform.localScale = ownScale * (referenceDistance / Vector3.Distance(worldCam.transform.position, point));
			}
		}
		#endregion
	}
}
