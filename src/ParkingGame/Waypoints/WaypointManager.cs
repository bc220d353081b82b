/*
 * Holds the level's waypoints in Index order; the active one is the first not visited. Every
 * waypoint registers itself in Awake. After a visit (or a rewind that flips one) each waypoint gets
 * its visibility: 1 for the active one, 0.5 for the two after it (VehicleVisualPlacement draws those
 * without the wall) and 0 for the passed ones and those further on. WaypointVisited is raised with
 * VisitedAll already updated.
 */
using System;
using System.Collections.Generic;
using ParkingGame.Gameplay;
using UnityEngine;

namespace ParkingGame.Waypoints
{
	public class WaypointManager : MonoBehaviour
	{
		public static WaypointManager Instance { get; private set; }

		/// <summary>
		/// Raised with the visited waypoint; the bool is always true (the visit counted).
		/// </summary>
		public event Action<Waypoint, bool> WaypointVisited;

		readonly List<Waypoint> waypoints = new List<Waypoint>();

		public List<Waypoint> Waypoints
		{
			get
			{
				waypoints.Sort((a, b) => a.Index.CompareTo(b.Index));
				return waypoints;
			}
		}

		public Waypoint ActiveWaypoint
		{
			get { return Waypoints.Find(waypoint => !waypoint.IsVisited); }
		}

		public bool VisitedAll
		{
			get { return ActiveWaypoint == null; }
		}

		#region Unity methods
		void Awake()
		{
			Instance = this;
		}

		void Start()
		{
			// The visuals appear when play begins, as VehicleVisualPlacement's markers do.
			GameManager.Instance.GameStarted += ShowWaypoints;
		}

		void OnDestroy()
		{
			if (GameManager.Instance != null)
			{
				GameManager.Instance.GameStarted -= ShowWaypoints;
			}
		}
		#endregion

		public void AddWaypoint(Waypoint waypoint)
		{
			waypoints.Add(waypoint);
		}

		public void RemoveWaypoint(Waypoint waypoint)
		{
			waypoints.Remove(waypoint);
		}

		/// <summary>
		/// Called by Waypoint.VisitWaypoint once the waypoint is marked visited.
		/// </summary>
		public void OnWaypointVisited(Waypoint waypoint)
		{
			ShowWaypoints();
			WaypointVisited?.Invoke(waypoint, true);
		}

		/// <summary>
		/// A rewind flipped the waypoint's IsVisited: the active waypoint and the visuals follow.
		/// </summary>
		public void WaypointStateChanged(Waypoint waypoint)
		{
			ShowWaypoints();
		}

		void ShowWaypoints()
		{
			int active = Waypoints.IndexOf(ActiveWaypoint);
			for (int i = 0; i < waypoints.Count; i++)
			{
				int ahead = active < 0 ? -1 : i - active;
				waypoints[i].SetActive(ahead == 0 ? 1f : (ahead > 0 && ahead < 3 ? 0.5f : 0f));
			}
		}
	}
}
