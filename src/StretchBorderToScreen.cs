/*
 * Sets an exSpriteBorder's width and height from the camera's visible world area minus a margin on
 * each side. Start falls back to the border on this object. It then resizes at once, or waits for
 * PlacementManager's CameraLoaded event, whose handler unsubscribes after one run.
 */
using UnityEngine;

/// <summary>
/// Description: Sets size of SpriteBorder to screen size
/// </summary>
public class StretchBorderToScreen : MonoBehaviour 
{
	public exSpriteBorder boxCollider;
	public Vector2 margin;
	public bool update = false;
	
	public bool axisX = true;
	public bool axisY = true;

	void Start()
	{
		if (boxCollider == null)
		{
			boxCollider = GetComponent<exSpriteBorder>();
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
		// orthographicSize is half the visible height, so it is doubled here.
		float screenWorldHeigth = cam.orthographicSize * 2f;
		
		if(axisX)
		{
			// Example: width 20 and margin.x 1 give (20 - 2) * 10 = 180.
			boxCollider.width = (screenWorldWidth- margin.x * 2f) * 10f;	
		}

		if(axisY)
		{
			boxCollider.height = (screenWorldHeigth- margin.y * 2f) * 10f;
		}
	}
}
