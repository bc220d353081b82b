/*
 * Marker: while one is in the scene, something other than the garbage stops decides when the level
 * is finished.
 */
using UnityEngine;

namespace ParkingGame.Levels
{
	public class GameFinishMonitor : MonoBehaviour
	{
	}
}
