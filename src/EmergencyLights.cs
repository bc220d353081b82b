/*
 * Warning lights of the tow vehicle: its child light objects are on while a load is hooked.
 */
using UnityEngine;

public class EmergencyLights : MonoBehaviour
{
	public void SwitchEmergencyLights(bool on)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(on);
		}
	}
}
