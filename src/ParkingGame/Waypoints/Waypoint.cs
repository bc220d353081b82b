/*
 * A target of the level that the vehicle has to reach in Index order. It registers with the
 * WaypointManager, builds its visual (loaded from Resources at waypointVisualPath, sized to the
 * vehicle) once the vehicle is loaded, shows it at the visibility the manager sets and counts as
 * visited when the vehicle enters its trigger while it is the active waypoint. Subclasses declare
 * their own Update/LateUpdate/OnDisable/OnTriggerExit, so nothing here relies on those.
 */
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using UnityEngine;

namespace ParkingGame.Waypoints
{
	public class Waypoint : LevelElement
	{
		public int index;
		public string waypointVisualPath = "Waypoints/WaypointVisual";

		protected WaypointVisual waypointVisualInstance;

		public int Index
		{
			get { return index; }
		}

		public bool IsVisited { get; set; }

		protected int vehicleLayer
		{
			get { return LayerMask.NameToLayer("Vehicle"); }
		}

		#region Unity methods
		protected override void Awake()
		{
			base.Awake();
			WaypointManager.Instance.AddWaypoint(this);
		}

		protected virtual void Start()
		{
			if (GameManager.Instance.Vehicle != null)
			{
				SetupVisual();
			}
			else
			{
				GameManager.Instance.VehicleLoaded += HandleVehicleLoaded;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			if (GameManager.Instance != null)
			{
				GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
			}
			if (WaypointManager.Instance != null)
			{
				WaypointManager.Instance.RemoveWaypoint(this);
			}
		}

		public virtual void OnTriggerEnter(Collider collider)
		{
			if (collider.gameObject.layer == vehicleLayer && WaypointManager.Instance.ActiveWaypoint == this)
			{
				VisitWaypoint();
			}
		}
		#endregion

		void HandleVehicleLoaded()
		{
			GameManager.Instance.VehicleLoaded -= HandleVehicleLoaded;
			SetupVisual();
		}

		public virtual void VisitWaypoint()
		{
			IsVisited = true;
			WaypointManager.Instance.OnWaypointVisited(this);
		}

		public override void ResetObjectState()
		{
			base.ResetObjectState();
			IsVisited = false;
		}

		/// <summary>
		/// The visual lies flat on this waypoint, as large as the whole vehicle, hidden until
		/// SetActive shows it.
		/// </summary>
		protected virtual void SetupVisual()
		{
			GameObject visual = (GameObject)Instantiate(Resources.Load(waypointVisualPath));
			waypointVisualInstance = visual.GetComponent<WaypointVisual>();
			waypointVisualInstance.Size = GameManager.Instance.VehicleSize.totalBounds.size;
			waypointVisualInstance.Position = transform.position;
			waypointVisualInstance.transform.rotation = transform.rotation;
			waypointVisualInstance.Enabled = false;
			waypointVisualInstance.transform.parent = transform;
		}

		/// <summary>
		/// 0 hides the visual (passed or far ahead), 1 is the current target, values between are
		/// the next ones.
		/// </summary>
		public virtual void SetActive(float visibility)
		{
			waypointVisualInstance.Enabled = visibility > 0f;
			waypointVisualInstance.Visibility = visibility;
		}
	}
}
