/*
 * The slide-down collider of a tow object, a child of it. When the object is let off the trailer the
 * collider is left behind in the object's original parent, where it is, so the object slides down
 * it; afterwards it goes back to its place on the object.
 */
using UnityEngine;

public class TowObjectSlideDown : MonoBehaviour
{
	private Collider myCollider;
	private Vector3 localPosition;
	private Quaternion localRotation;

	#region Unity methods
	void Awake()
	{
		myCollider = GetComponent<Collider>();
		localPosition = transform.localPosition;
		localRotation = transform.localRotation;
	}
	#endregion

	public void EnableCollider(bool enable)
	{
		myCollider.enabled = enable;
	}

	public void SetSlide(Transform slideParent)
	{
		transform.SetParent(slideParent);
	}

	public void ReturnSlide(Transform towObjectTransform)
	{
		transform.SetParent(towObjectTransform, false);
		transform.localPosition = localPosition;
		transform.localRotation = localRotation;
	}
}
