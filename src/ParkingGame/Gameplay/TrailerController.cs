/*
 * Sits on a vehicle that pulls a trailer; the tow sequence switches the trailer function on while a
 * load is hooked or being hooked.
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class TrailerController : MonoBehaviour
	{
		public bool TrailerEnabled { get; private set; }

		public void EnableTrailer(bool enable)
		{
			TrailerEnabled = enable;
		}
	}
}
