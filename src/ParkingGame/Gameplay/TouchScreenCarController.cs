/*
 * Touch driving settings of the vehicle: whether it may be driven and the steering time constants
 * (seconds to full lock and back to centre).
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class TouchScreenCarController : MonoBehaviour
	{
		public bool canDrive = true;
		public float steerTime = 1f;
		public float steerReleaseTime = 1f;
	}
}
