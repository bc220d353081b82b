/*
 * Scales this object so its rendered size spans the camera's world width and orthographic size,
 * minus a margin per side, on the enabled axes. It waits for PlacementManager's camera like the
 * other stretch components. It recomputes from the current renderer bounds each time, so calling
 * it again is allowed.
 */
using UnityEngine;

/// <summary>
/// Description: Sets size of GameObject to screen size
/// </summary>
public class StretchScaleToScreen : MonoBehaviour
{
	public Vector2 margin;
	public bool update = false;
	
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

	//------------------>multiview
	public void SetScaleSizeToScreen()
	{
		Camera cam = PlacementManager.Instance.Cam;
		float screenWorldWidth = ParkingGame.Util.ScreenWorldWidth(cam);
		float screenWorldHeigth = cam.orthographicSize;
		
		Vector3 boundsSize = gameObject.GetComponent<Renderer>().bounds.size;
		// Dividing world bounds by the current scale gives the size at scale 1; an axis with zero
		// scale yields 0 instead of dividing by zero.
		for (int i = 0; i < 3; i++)
		{
			if (transform.localScale[i] != 0) 
			{
				boundsSize[i] = boundsSize[i] / transform.localScale[i];
			}
			else
			{
				boundsSize[i] = 0;
			}
		}
		
		Vector3 scale = transform.localScale;
		if(axisX)
		{
			// Example: width 20, margin.x 1 and a unit width of 2 give scale (20 - 2) / 2 = 9.
			scale.x = (screenWorldWidth- margin.x * 2f) / boundsSize.x;	
		}

		if(axisY)
		{
			scale.y = (screenWorldHeigth - margin.y * 2f) / boundsSize.y;
		}

		transform.localScale = scale;
	}
	//------------------<multiview
}
