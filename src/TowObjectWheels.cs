/*
 * The wheels of a towable object (each wheel's first child is the visual wheel). While the object
 * rides on the tow vehicle's trailer its wheels are switched off and handed to the trailer (parented
 * to it where they are); they go back to their places on the object before it is set down.
 */
using UnityEngine;

public class TowObjectWheels : MonoBehaviour
{
	public Wheel[] allWheels;

	public int NumberOfWheels
	{
		get { return allWheels.Length; }
	}

	private Transform trailerTransform;
	private Transform[] wheelParents;
	private Vector3[] wheelPositions;
	private Quaternion[] wheelRotations;

	/// <summary>
	/// Called on each vehicle load, while the wheels sit on the object: keeps their places on it.
	/// </summary>
	public void Init(Transform trailer)
	{
		trailerTransform = trailer;

		wheelParents = new Transform[allWheels.Length];
		wheelPositions = new Vector3[allWheels.Length];
		wheelRotations = new Quaternion[allWheels.Length];
		for (int i = 0; i < allWheels.Length; i++)
		{
			wheelParents[i] = allWheels[i].transform.parent;
			wheelPositions[i] = allWheels[i].transform.localPosition;
			wheelRotations[i] = allWheels[i].transform.localRotation;
		}
	}

	public void AssignWheelsToTrailer()
	{
		for (int i = 0; i < allWheels.Length; i++)
		{
			allWheels[i].transform.SetParent(trailerTransform);
		}
	}

	public void ReturnWheelsToObject()
	{
		for (int i = 0; i < allWheels.Length; i++)
		{
			allWheels[i].transform.SetParent(wheelParents[i], false);
			allWheels[i].transform.localPosition = wheelPositions[i];
			allWheels[i].transform.localRotation = wheelRotations[i];
		}
	}

	public void SetWheelActive(bool active)
	{
		for (int i = 0; i < allWheels.Length; i++)
		{
			allWheels[i].enabled = active;
		}
	}
}
