/*
 * HUD icon with the cleaning progress of one cleaning area: its fill object is scaled along x to the
 * cleaned share (0..1). The manager gives each icon to one area (isUsed) and shows or hides the
 * icons for every loaded level, which also frees them and empties their fill.
 */
using UnityEngine;

public class ProgressIcon : MonoBehaviour
{
	public Transform fill;

	public bool isUsed;

	public bool Enable
	{
		set
		{
			isUsed = false;
			SetProgress(0f);
			gameObject.SetActive(value);
		}
	}

	public void SetProgress(float progress)
	{
		Vector3 scale = fill.localScale;
		scale.x = progress;
		fill.localScale = scale;
	}
}
