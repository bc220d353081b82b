/*
 * Builds a parking target shaped to the loaded vehicle. It has outline tiles around the cab and
 * trailers, an animated pointer, a padded area, and trigger box colliders tagged TruckPlacement or
 * TrailerPlacement. SetupPlacement assembles everything under a new parent at the world origin,
 * using the vehicle bounds from GameManager, and then moves that parent onto this object. The area
 * starts hidden, appears when WaypointManager reports all waypoints visited, and is hidden again
 * on each LevelLoaded. OnDestroy removes the subscriptions made in Awake.
 */
using UnityEngine;
using ParkingGame.Waypoints;
using ParkingGame.Gameplay;
using ParkingGame.Levels;

namespace ParkingGame
{
	public class VehiclePlacement : MonoBehaviour
	{
		[HideInInspector]
		public GameObject pointerArrow;

		public GameObject outlineTile;
		public GameObject pointer;
		public WaypointVisual stretchableArea;

		WaypointVisual stretchableAreaInstance;

		/// <summary>
		/// These are component indices into Vector3 values: 0 selects x (sideways) and 2 selects z
		/// (forward).
		/// </summary>
		int axisSideways = 0;
		int axisForward = 2;

		/// <summary>
		/// Thickness of each outline strip, which is also the padding added on each side of the
		/// vehicle bounds.
		/// </summary>
		float defaultOutlineWidth = 0.5f;
		/// <summary>
		/// Gap taken off the trailer strips so they do not run into the cab strips.
		/// </summary>
		float trailerCabSpacing = 0.5f;

		void Awake()
		{
			// With the vehicle already present, setup runs at once; otherwise it waits for
			// VehicleLoaded, and SetupPlacement unsubscribes itself so it runs only once.
			if (GameManager.Instance.Vehicle != null)
			{
				SetupPlacement();
			}
			else
			{
				GameManager.Instance.VehicleLoaded += SetupPlacement;
			}

			WaypointManager.Instance.WaypointVisited += HandleWaypointVisited;
			GameManager.Instance.LevelLoaded += HandleLevelLoaded;
		}

		void OnDestroy()
		{
			if (GameManager.Instance != null)
			{
				GameManager.Instance.VehicleLoaded -= SetupPlacement;
			}

			if (WaypointManager.Instance != null)
			{
				WaypointManager.Instance.WaypointVisited -= HandleWaypointVisited;
			}

			if (GameManager.Instance != null)
			{
				GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
			}
		}

		void HandleLevelLoaded()
		{
			if (stretchableAreaInstance != null)
			{
				stretchableAreaInstance.Enabled = false;
			}
		}

		/// <summary>
		/// The visit result is ignored; the area is shown only once the manager reports that every
		/// waypoint has been visited.
		/// </summary>
		void HandleWaypointVisited(Waypoint waypoint, bool result)
		{
			if (stretchableAreaInstance != null)
			{
				if (WaypointManager.Instance.VisitedAll)
				{
					stretchableAreaInstance.Enabled = true;
				}
			}
		}

		void SetupPlacement()
		{
			GameManager.Instance.VehicleLoaded -= SetupPlacement;

			// Building at the origin with identity rotation lets vehicle-space bounds act as world
			// positions until the parent is moved onto this object at the end.
			GameObject outlinesParent = new GameObject("VehiclePlacement");
			outlinesParent.transform.position = Vector3.zero;
			outlinesParent.transform.rotation = Quaternion.identity;

			GameObject cabOutline = new GameObject("CabOutline");
			cabOutline.transform.parent = outlinesParent.transform;

			GameObject[] trailerOutlines = null;
			if (GameManager.Instance.Trailers != null)
			{
				trailerOutlines = new GameObject[GameManager.Instance.Trailers.Length];
				for (int i = 0; i < trailerOutlines.Length; i++)
				{
					trailerOutlines[i] = new GameObject("TrailerOutline" + i.ToString("D2"));
					trailerOutlines[i].transform.parent = outlinesParent.transform;

					// Trailer outlines copy their trailer's local position, and the cab outline
					// copies the vehicle's, so each trigger lines up with its vehicle part.
					trailerOutlines[i].transform.localPosition = GameManager.Instance.Trailers[i].transform.localPosition;
				}
			}

			VehicleSize size = GameManager.Instance.VehicleSize;

			cabOutline.transform.localPosition = GameManager.Instance.Vehicle.transform.localPosition;

			// Tiles are centred half a strip outside a bounds face. For example, cab extents.z 2
			// and strip 0.5 put the front strip 2.25 ahead of the cab centre, and its length is
			// the total width plus 1, which covers the corners.
			pointerArrow = CreatePointer(size.totalBounds.center, outlinesParent.transform);

			//Cabin Front
			CreateOutlineTile(size.cabBounds.center + Vector3.forward * (size.cabBounds.extents[axisForward] + defaultOutlineWidth / 2f),
				size.totalBounds.size[axisSideways] + defaultOutlineWidth * 2f, defaultOutlineWidth, cabOutline.transform, "CabinFront");

			//Cabin Left
			CreateOutlineTile(size.cabBounds.center + Vector3.left * (size.totalBounds.extents[axisSideways] + 
				defaultOutlineWidth / 2f), defaultOutlineWidth, size.cabBounds.size[axisForward], cabOutline.transform,
				"CabinLeft");

			//Cabin Right
			CreateOutlineTile(size.cabBounds.center + Vector3.right * (size.totalBounds.extents[axisSideways] + 
				defaultOutlineWidth / 2f), defaultOutlineWidth, size.cabBounds.size[axisForward], cabOutline.transform, "CabinRight");

			if (stretchableArea != null)
			{
				stretchableAreaInstance = Instantiate(stretchableArea);
				stretchableAreaInstance.transform.parent = outlinesParent.transform;

				// Padding is one strip width per side on every axis, so a 2×3×8 box becomes 3×4×9.
				stretchableAreaInstance.Size = size.totalBounds.size + Vector3.one * defaultOutlineWidth * 2f;

				// Drops the area centre onto the parent's ground plane by converting it to local
				// space, zeroing y and converting it back.
				Vector3 pos = outlinesParent.transform.InverseTransformPoint(size.totalBounds.center);
				pos.y = 0;
				pos = outlinesParent.transform.TransformPoint(pos);
				stretchableAreaInstance.Position = pos;

				stretchableAreaInstance.transform.localRotation = outlinesParent.transform.localRotation;

				stretchableAreaInstance.Enabled = false;
			}

			//Trailers
			if (GameManager.Instance.Trailers != null)
			{
				// With a total depth of 12 and a cab depth of 4, the length is 12 − 4 − 0.25 =
				// 7.75. The centre then sits 6 − 3.875 + 0.5 = 2.625 behind the total centre.
				// Every trailer strip is parented to the first trailer outline.
				float trailerLength = size.totalBounds.size[axisForward] - size.cabBounds.size[axisForward] - trailerCabSpacing / 2f;
				Vector3 trailerTileCenter = size.totalBounds.center + Vector3.back * (size.totalBounds.extents[axisForward] - trailerLength / 2f + trailerCabSpacing);

				//Trailer Left
				CreateOutlineTile(trailerTileCenter + Vector3.left * (size.totalBounds.extents[axisSideways] + 
					defaultOutlineWidth / 2f), defaultOutlineWidth, trailerLength, trailerOutlines[0].transform, "TrailerLeft");

				//Trailer Right
				CreateOutlineTile(trailerTileCenter + Vector3.right * (size.totalBounds.extents[axisSideways] + 
					defaultOutlineWidth / 2f), defaultOutlineWidth, trailerLength, trailerOutlines[0].transform, "TrailerRight");

				//Trailer Back
				CreateOutlineTile(size.totalBounds.center + Vector3.back * (size.totalBounds.extents[axisForward] + 
					defaultOutlineWidth / 2f), size.totalBounds.size[axisSideways] + defaultOutlineWidth * 2f, defaultOutlineWidth,
					trailerOutlines[0].transform, "TrailerBack");
			}
			else
			{
				//Cabin Back
				CreateOutlineTile(size.cabBounds.center + Vector3.back * (size.cabBounds.extents[axisForward] + 
					defaultOutlineWidth / 2f), size.totalBounds.size[axisSideways] + defaultOutlineWidth * 2f, defaultOutlineWidth, cabOutline.transform,
					"CabinBack");
			}

			//Make the outline local position zero for y
			Vector3 newPos = cabOutline.transform.localPosition;
			// Zeroing y must come before CreatePlacementTrigger, which derives the collider centre
			// from the outline's current position; moving the outline also moves its tiles.
			newPos.y = 0;
			cabOutline.transform.localPosition = newPos;

			//Entrance trigger
			CreatePlacementTrigger(cabOutline, size.cabBounds, "TruckPlacement");

			if (trailerOutlines != null)
			{
				for (int i = 0; i < trailerOutlines.Length; i++)
				{
					//Make the outline local position zero for y
					newPos = trailerOutlines[i].transform.localPosition;
					newPos.y = 0;
					trailerOutlines[i].transform.localPosition = newPos;
				}
			}

			//Entrance trigger
			if (trailerOutlines != null)
			{
				for (int i = 0; i < GameManager.Instance.Trailers.Length; i++)
				{
					CreatePlacementTrigger(trailerOutlines[i], size.trailersBounds[i], "TrailerPlacement");
				}
			}

			// Only after all the world-space maths is the whole assembly moved and rotated onto
			// this object and parented to it, carrying the tiles and triggers along.
			outlinesParent.transform.position = transform.position;
			outlinesParent.transform.rotation = transform.rotation;
			outlinesParent.transform.parent = transform;

			// The arrow starts 80% of the half-depth behind its centre. With a depth of 10 it
			// moves from z − 4 to z − 4 + 8 = z + 4.
			MoveArrow(new Vector3(pointerArrow.transform.localPosition.x, 0, 
				pointerArrow.transform.localPosition.z - size.totalBounds.extents.z * 0.8f), size.totalBounds.size.z);
		}

		/// <summary>
		/// Walks up recursively and returns the nearest ancestor, excluding the child itself, that
		/// carries a LevelElement, or null on reaching a root.
		/// </summary>
		Transform GetLevelElementRoot(Transform child)
		{
			if (child.parent == null) return null;
			LevelElement element = child.parent.gameObject.GetComponent<LevelElement>();
			if (element != null) return child.parent;

			return GetLevelElementRoot(child.parent);
		}

		void CreatePlacementTrigger(GameObject outlineObject, Bounds outlineBounds, string outlineTag)
		{
			BoxCollider collider = outlineObject.AddComponent<BoxCollider>();
			collider.isTrigger = true;
			collider.tag = outlineTag;
			collider.size = outlineBounds.size;
			// The collider centre is local but is computed as a world-space difference. The two
			// agree because the outline has no rotation or scale while its parent still sits at
			// the origin.
			collider.center = outlineBounds.center - outlineObject.transform.position;
		}

		void CreateOutlineTile(Vector3 position, float width, float length, Transform outlineParent, string name)
		{
			GameObject outline = Instantiate(outlineTile);
			outline.name = name;
			outline.transform.parent = outlineParent;

			// Dividing the wanted width and length by the tile's bounds size gives the scale, so a
			// 1×1 tile asked for width 3 gets scale.x 3.
			Bounds objectBounds = Util.CalculateObjectBounds(outline);
			Vector3 scale = new Vector3(width / objectBounds.size.x, 1, length / objectBounds.size.z);

			outline.transform.position = position;
			outline.transform.localScale = scale;

			// The local y is zeroed after placement, so tiles lie on their outline's plane
			// whatever the height of the bounds.
			Vector3 newPos = outline.transform.localPosition;
			newPos.y = 0;
			outline.transform.localPosition = newPos;
		}

		GameObject CreatePointer(Vector3 position, Transform outlineParent)
		{
			GameObject pointerGO = Instantiate(pointer);
			pointerGO.transform.parent = outlineParent;

			position.y = 0;
			pointerGO.transform.position = position;

			return pointerGO;
		}

		void MoveArrow(Vector3 startingPos, float boxSize)
		{
			pointerArrow.transform.localPosition = startingPos;

			Vector3 endingPos = new Vector3(startingPos.x, startingPos.y, startingPos.z + boxSize * 0.8f);

			// iTween repeats the local move every 2 seconds, jumping back to the start on each
			// cycle.
			iTween.MoveTo(pointerArrow, iTween.Hash("position", endingPos, "islocal", true, "time", 2f, "looptype", iTween.LoopType.loop));
		}
	}
}
