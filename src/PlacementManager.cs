/*
 * Owns the orthographic GUI camera (the Camera on its own object) that screen-stretching components
 * size themselves to; Cam is set in Start, then CameraLoaded tells whoever waited for it.
 */
using System;
using UnityEngine;

public class PlacementManager : MonoBehaviour
{
	public static PlacementManager Instance { get; private set; }

	public event Action CameraLoaded;

	public Camera Cam { get; private set; }

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		Cam = GetComponent<Camera>();
		CameraLoaded?.Invoke();
	}
	#endregion
}
