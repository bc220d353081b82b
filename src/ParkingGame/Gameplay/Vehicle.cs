/*
 * The player's vehicle (the cab). There is no physics: whoever drives it moves its transform, and
 * Velocity is the speed of that movement, measured each frame.
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class Vehicle : MonoBehaviour
	{
		/// <summary>
		/// Speed in world units per second over the last frame.
		/// </summary>
		public float Velocity { get; private set; }

		Vector3 lastPosition;

		#region Unity methods
		void Update()
		{
			Velocity = Time.deltaTime > 0f ? Vector3.Distance(transform.position, lastPosition) / Time.deltaTime : 0f;
			lastPosition = transform.position;
		}
		#endregion

		/// <summary>
		/// Takes the current position as standing still, after the vehicle was placed rather than
		/// driven.
		/// </summary>
		public void ResetMotion()
		{
			lastPosition = transform.position;
			Velocity = 0f;
		}
	}
}
