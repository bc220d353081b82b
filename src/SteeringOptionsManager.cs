/*
 * The on-screen steering setup: the current setup object (holding the gear stick), whose gear box
 * and steering buttons can be shown or hidden.
 */
using UnityEngine;

public class SteeringOptionsManager : MonoBehaviour
{
	public static SteeringOptionsManager Instance { get; private set; }

	public GameObject steeringSetup;
	public GameObject gearBox;
	public GameObject buttonSteers;

	public GameObject CurrentSteeringSetupObject
	{
		get { return steeringSetup; }
	}

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	public void ChangeGearBoxVisibility(bool visible)
	{
		gearBox.SetActive(visible);
	}

	public void ChangeButtonSteers(bool visible)
	{
		buttonSteers.SetActive(visible);
	}
}
