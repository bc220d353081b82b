/*
 * Holds the car camera's type (outside or cabin) and its relative position preset, tells listeners
 * when either changes and turns the preset into the car camera's yaw.
 */
using System;
using UnityEngine;

namespace ParkingGame.Cameras
{
	public class CameraSettingsManager : MonoBehaviour
	{
		public static CameraSettingsManager Instance { get; private set; }

		public event Action<RelativeCameraPosition, CameraType> CameraPositionChanged;
		public event Action<CameraType> cameraTypeChange;

		public CarCameras carCamera;

		public CarCameras CarCamera { get { return carCamera; } }
		public CameraType CameraType { get; private set; }
		public RelativeCameraPosition CameraPosition { get; private set; } = RelativeCameraPosition.Back;

		#region Unity methods
		void Awake()
		{
			Instance = this;
		}
		#endregion

		public void SetCameraType(CameraType cameraType)
		{
			CameraType = cameraType;
			cameraTypeChange?.Invoke(cameraType);
			CameraPositionChanged?.Invoke(CameraPosition, cameraType);
		}

		/// <summary>
		/// Moves the camera outside, to the given position around the vehicle.
		/// </summary>
		public void SetCameraPosition(RelativeCameraPosition position)
		{
			if (CameraType != CameraType.Outside)
			{
				CameraType = CameraType.Outside;
				cameraTypeChange?.Invoke(CameraType);
			}
			SetOutsideCameraPosition(position);
		}

		/// <summary>
		/// Sets the outside camera's preset; Free leaves its angles to whoever writes them.
		/// </summary>
		public void SetOutsideCameraPosition(RelativeCameraPosition position)
		{
			CameraPosition = position;
			carCamera.ApplyPosition(position);
			CameraPositionChanged?.Invoke(position, CameraType);
		}
	}
}
