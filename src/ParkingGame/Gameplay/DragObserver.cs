/*
 * Touch and drag handling of the world view, with its own camera. BlockTouches shuts touch input off
 * while a scripted sequence runs.
 */
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class DragObserver : MonoBehaviour
	{
		public static bool BlockTouches { get; set; }
		public static DragObserver Instance { get; private set; }

		public Camera Cam { get; private set; }

		#region Unity methods
		void Awake()
		{
			Instance = this;
			Cam = GetComponent<Camera>();
		}
		#endregion
	}
}
