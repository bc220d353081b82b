/*
 * The snow plow on the vehicle. Entering a cleaning area starts the cleaning: the plow counts as
 * triggered and shows the trail objects of that area, linking a free one to an area it has not been
 * in yet; leaving clears the trigger. The manager hides an area's trails once it is cleaned, and a
 * restart hides and frees them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ParkingGame.Gameplay
{
	public class SnowPlow : MonoBehaviour
	{
		/// <summary>
		/// A trail object of the plow and the cleaning area it shows for (null while free).
		/// </summary>
		[Serializable]
		public class TrailObject
		{
			public GameObject go;
			public CleaningArea cleaningArea;
		}

		public List<TrailObject> trailsObjects = new List<TrailObject>();

		public bool isTriggerd;

		#region Unity methods
		void Start()
		{
			ResetTrails();

			if (CleaningAreaManager.Instance != null)
			{
				CleaningAreaManager.Instance.CleaningAreaEnter += HandleCleaningAreaEnter;
				CleaningAreaManager.Instance.CleaningAreaExit += HandleCleaningAreaExit;
			}

			if (GameManager.Instance != null)
			{
				GameManager.Instance.GameRestart += ResetTrails;
			}
		}

		void OnDestroy()
		{
			if (CleaningAreaManager.Instance != null)
			{
				CleaningAreaManager.Instance.CleaningAreaEnter -= HandleCleaningAreaEnter;
				CleaningAreaManager.Instance.CleaningAreaExit -= HandleCleaningAreaExit;
			}

			if (GameManager.Instance != null)
			{
				GameManager.Instance.GameRestart -= ResetTrails;
			}
		}
		#endregion

		void HandleCleaningAreaEnter(CleaningArea cleaningArea)
		{
			isTriggerd = true;

			// The area's own trail, else a free one; with every trail taken, the area shows no trail.
			TrailObject trail = trailsObjects.Find(t => t.cleaningArea == cleaningArea) ?? trailsObjects.Find(t => t.cleaningArea == null);
			if (trail != null)
			{
				trail.cleaningArea = cleaningArea;
				trail.go.SetActive(true);
			}
		}

		void HandleCleaningAreaExit()
		{
			isTriggerd = false;
		}

		void ResetTrails()
		{
			isTriggerd = false;

			foreach (TrailObject trail in trailsObjects)
			{
				trail.cleaningArea = null;
				trail.go.SetActive(false);
			}
		}
	}
}
