/*
 * Ends the level once every waypoint is visited. Checkpoint and fire-stop levels hold one; the
 * garbage stops end their level themselves only while none is in the scene.
 */
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using UnityEngine;

namespace ParkingGame.Levels
{
	public class GameFinishMonitor : MonoBehaviour
	{
		#region Unity methods
		void Start()
		{
			WaypointManager.Instance.WaypointVisited += HandleWaypointVisited;
		}

		void OnDestroy()
		{
			if (WaypointManager.Instance != null)
			{
				WaypointManager.Instance.WaypointVisited -= HandleWaypointVisited;
			}
		}
		#endregion

		void HandleWaypointVisited(Waypoint waypoint, bool counted)
		{
			if (WaypointManager.Instance.VisitedAll)
			{
				GameManager.Instance.PlayEndGameAnimation();
			}
		}
	}
}
