/*
 * The garbage truck's trash pick-up: PlayAnim shows the trash in the lift and plays the lift's
 * pick-up clip; EnableTrash shows or hides that trash.
 */
using UnityEngine;

namespace ParkingGame.CustomAddons
{
	public class TrashController : MonoBehaviour
	{
		public GameObject trash;
		public Animation lift;
		public string pickUpClip = "PickUp";

		public bool EnableTrash
		{
			set { trash.SetActive(value); }
		}

		public void PlayAnim()
		{
			EnableTrash = true;
			lift.Play(pickUpClip);
		}
	}
}
