/*
 * A touchable collider. The input system (the host) calls ReleaseTouch when a touch is lifted
 * on it, which raises TouchUp.
 */
using UnityEngine;

public class ObserverCollider : MonoBehaviour
{
	public event ObserverColliderTouchEventHandler TouchUp;

	public void ReleaseTouch(ObserverTouch touch)
	{
		if (TouchUp != null)
		{
			TouchUp(touch);
		}
	}
}
