/*
 * Resizes a BoxCollider's x and y to the camera's visible world width and height minus a margin on
 * each side, with each axis switchable. Start uses the collider on this object when none is
 * assigned. It then resizes at once, or once on PlacementManager's CameraLoaded event.
 */
using UnityEngine;

/// <summary>
/// Description: Sets size of BoxCollider to screen size
/// </summary>
public class StretchBoxColliderToScreen : MonoBehaviour
{
	public BoxCollider boxCollider;
	public Vector2 margin;
	public bool update = false;
	
	public bool axisX = true;
	public bool axisY = true;

	void Start()
	{
		if (boxCollider == null)
		{
			boxCollider = GetComponent<BoxCollider>();
		}

		//Used if Start method fires after loading Camera
		if (PlacementManager.Instance.Cam != null)
		{
			SetBorderSizeToScreen();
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
		SetBorderSizeToScreen();
	}

	public void SetBorderSizeToScreen()
	{
		Camera cam = PlacementManager.Instance.Cam;
		float screenWorldWidth = ParkingGame.Util.ScreenWorldWidth(cam);
		float screenWorldHeigth = cam.orthographicSize * 2f;
		// Works on a copy because size is a struct, so unselected axes keep their values and the
		// result is written back in one assignment.
		Vector3 tempBoxSize = boxCollider.size;
		
		if(axisX)
		{
			tempBoxSize.x = (screenWorldWidth- margin.x * 2f);	
		}

		if(axisY)
		{
			tempBoxSize.y = (screenWorldHeigth - margin.y * 2f);
		}

		boxCollider.size = tempBoxSize;
	}
}
