/*
 * Hides its game object while the camera type is Cabin and shows it for any other type. The
 * subscription lasts from Awake to OnDestroy, so the handler still runs while the object is
 * inactive.
 */
using UnityEngine;
using ParkingGame.Cameras;
using CameraType = ParkingGame.Cameras.CameraType;

public class HideElementInCabin : MonoBehaviour 
{
	void Awake()
	{
		if (CameraSettingsManager.Instance != null)
		{
			CameraSettingsManager.Instance.cameraTypeChange += SetState;
		}
	}

	void OnDestroy()
	{
		if (CameraSettingsManager.Instance != null)
		{
			CameraSettingsManager.Instance.cameraTypeChange -= SetState;
		}
	}

	void SetState(CameraType cameraType)
	{
		gameObject.SetActive(cameraType != CameraType.Cabin);
	}
}
