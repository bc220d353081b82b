/*
 * Uniformly scales a background so its width matches the camera's world width. This happens only
 * when that width is more than fraction times the orthographic size. The resize runs in Start if
 * PlacementManager already has a camera; otherwise it runs once on CameraLoaded, whose handler
 * unsubscribes itself.
 */
using UnityEngine;
using ParkingGame;

public class StretchBackgroundToScreen : MonoBehaviour
{
	#region Fields
	float screenWorldWidth;
	float screenWorldHeigth;
	Vector3 realSize;
	Camera cam;
	float fraction = 3.55f;
	#endregion
	
	#region Unity methods
	void Start()
	{
		cam = PlacementManager.Instance.Cam;
		
		if (cam != null)
		{
			screenWorldWidth = Util.ScreenWorldWidth(cam);
			screenWorldHeigth = cam.orthographicSize;
		}
		
		// Bounds are read only here, so every later resize scales against the size the sprite had
		// at Start.
		realSize = gameObject.GetComponent<Renderer>().bounds.size;
		
		//Used if Start method fires after loading Camera
		if (PlacementManager.Instance.Cam != null)
		{
			SetBackgroundSizeToScreen();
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
		SetBackgroundSizeToScreen();
	}
	#endregion

	//------------------>multiview
	public void SetBackgroundSizeToScreen()
	{
		cam = PlacementManager.Instance.Cam;
		
		screenWorldWidth = Util.ScreenWorldWidth(cam);
		screenWorldHeigth = cam.orthographicSize;
		
		if (screenWorldWidth / screenWorldHeigth > fraction)
		{
			// Example: width 20 and orthographic size 5 give 4 > 3.55. A realSize.x of 10 then
			// gives scale 2 on x and y, with z kept at 1.
			float scale = screenWorldWidth / realSize.x;
			transform.localScale = new Vector3 (scale, scale, 1);
		}
	}
	//------------------<multiview
}
