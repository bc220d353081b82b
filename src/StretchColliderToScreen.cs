/*
 * Sets the x and y of this object's BoxCollider to the camera's world width and orthographic size,
 * each axis optional. If PlacementManager has no camera yet at Start, the resize waits for one
 * CameraLoaded event.
 */
using UnityEngine;

/// <summary>
/// Description: Sets size of BoxCollider to screen size
/// </summary>
public class StretchColliderToScreen : MonoBehaviour
{
	public Vector2 margin;
	
	public bool axisX = true;
	public bool axisY = true;

	void Start()
	{
		//Used if Start method fires after loading Camera
		if (PlacementManager.Instance.Cam != null)
		{
			SetScaleSizeToScreen();
		}
		else
		{
			PlacementManager.Instance.CameraLoaded += HandleCameraLoaded;
		}
	}

	void OnDestroy()
	{
		//Used if Camera is destroyed earlier than Start method fires
		PlacementManager.Instance.CameraLoaded -= HandleCameraLoaded;
	}

	void HandleCameraLoaded()
	{
		PlacementManager.Instance.CameraLoaded -= HandleCameraLoaded;
		SetScaleSizeToScreen();
	}

	public void SetScaleSizeToScreen()
	{
		Camera cam = PlacementManager.Instance.Cam;
		float screenWorldWidth = ParkingGame.Util.ScreenWorldWidth(cam);
		float screenWorldHeigth = cam.orthographicSize;
		
		// The collider is looked up on every call, so one must exist on this object when the
		// resize runs; z always keeps its current value.
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		Vector3 boxSize = boxCollider.size;
		if(axisX)
		{
			boxSize.x = screenWorldWidth;	
		}

		if(axisY)
		{
			boxSize.y = screenWorldHeigth;
		}
		boxCollider.size = boxSize;
	}
}
