/*
 * Builds finish-area visuals and tagged placement triggers for the loaded vehicle under this
 * object, then toggles them during play. SetupPlacement runs once the vehicle exists. It creates a
 * VehiclePlacement parent with cab and trailer outline objects carrying trigger colliders, an
 * optional looping pointer, a padded area, a hidden down arrow, and either a fixed finish marker
 * or a frame. Setup leaves everything hidden. GameStarted then sets marker visibility from this
 * object's Waypoint index, and visiting every waypoint shows the area and the down arrow. Level
 * loads hide the down arrow and, when an area exists, the area and the markers.
 */
using UnityEngine;
using ParkingGame.Waypoints;
using ParkingGame.Gameplay;

public class VehicleVisualPlacement : MonoBehaviour
{
    [HideInInspector]
    public GameObject pointerArrow;

    public GameObject pointer;
    public FrameVisual frame;
    public WaypointVisual stretchableArea;
    public GameObject arrowDown;

    [HideInInspector]
    public GameObject cabOutline;

    [HideInInspector]
    public GameObject[] trailerOutlines;

    [HideInInspector]
    public GameObject vehiclePlacement;

    /// <summary>
    /// When this is set and a marker prefab is given, the prefab marker replaces the frame outline.
    /// </summary>
    public bool useFixedFinishMarker = false;
    public GameObject fixedFinishMarker;
    GameObject fixedFinishMarkerGO;
    /// <summary>
    /// Child of the marker instance named WallFilled; it is shown only when visibility is above
    /// 0.75.
    /// </summary>
    GameObject fixedFinishMarkerGO_wall;

    WaypointVisual stretchableAreaInstance;

    float defaultOutlineWidth = 0.5f;

    public string cabinTag = "TruckPlacement";
    public string trailerTag = "TrailerPlacement";
    /// <summary>
    /// Per-axis multiplier applied to the cab and trailer bounds before the triggers are built; the
    /// bounds centres are kept.
    /// </summary>
    public Vector3 placementColliderScale = Vector3.one;

    void Awake()
    {
        // LevelLoaded gets two handlers: ResetVisuals hides the down arrow, and HandleLevelLoaded
        // hides the area and the markers.
        GameManager.Instance.LevelLoaded += ResetVisuals;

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
		GameManager.Instance.GameStarted += Instance_GameStarted;
    }

    void OnDestroy()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.VehicleLoaded -= SetupPlacement;
            GameManager.Instance.LevelLoaded -= ResetVisuals;
        }

        if (WaypointManager.Instance != null)
        {
            WaypointManager.Instance.WaypointVisited -= HandleWaypointVisited;
        }

        if (GameManager.Instance != null)
        {
            GameManager.Instance.LevelLoaded -= HandleLevelLoaded;
			GameManager.Instance.GameStarted -= Instance_GameStarted;
        }
    }

	/// <summary>
	/// Index 0 or below gives 0.9, so the marker and wall are shown. Index 1 or 2 gives 0.5,
	/// showing the marker without the wall. Index 3 and above gives 0, which hides everything.
	/// Objects without a Waypoint keep the hidden state set during setup.
	/// </summary>
	void Instance_GameStarted ()
	{
        Waypoint wp = GetComponent<Waypoint>();
        if (wp != null)
        {
            if (wp.Index - 1 < 0)
            {
                // draw the green visual
                SetVisibilityForFixedFinishMarker(0.9f);
            }
            else if (wp.Index - 3 < 0)
            {
                // draw the pink visual
                SetVisibilityForFixedFinishMarker(0.5f);
            }
            else
            {
                SetVisibilityForFixedFinishMarker(0f);
            }
        }
	}

    void HandleLevelLoaded()
    {
        if (stretchableAreaInstance != null)
        {
            stretchableAreaInstance.Enabled = false;
            // This is reached only when an area instance exists; otherwise the markers keep their
            // visibility across a level load.
            SetVisibilityForFixedFinishMarker(0f);
        }
    }

    void HandleWaypointVisited(Waypoint waypoint, bool result)
    {
        // All three conditions are required, so without a down-arrow prefab this handler never
        // shows the area.
        if (stretchableAreaInstance != null && WaypointManager.Instance.VisitedAll && arrowDown != null)
        {
            stretchableAreaInstance.Enabled = true;
            arrowDown.SetActive(true);
        }
    }

    void ResetVisuals()
    {
        if (arrowDown != null)
        {
            arrowDown.SetActive(false);
        }
    }

    void SetupPlacement()
    {
        GameManager.Instance.VehicleLoaded -= SetupPlacement;

        VehicleSize size = GameManager.Instance.VehicleSize;

        #region CREATE PLACEMENT OUTLINES

        // Building at the origin with identity rotation lets vehicle-space bounds act as world
        // positions until the parent is moved onto this object.
        vehiclePlacement = new GameObject("VehiclePlacement");
        vehiclePlacement.transform.position = Vector3.zero;
        vehiclePlacement.transform.rotation = Quaternion.identity;

        cabOutline = new GameObject("CabOutline");
        cabOutline.transform.parent = vehiclePlacement.transform;

        trailerOutlines = null;
        if (GameManager.Instance.Trailers != null)
        {
            trailerOutlines = new GameObject[GameManager.Instance.Trailers.Length];
            for (int i = 0; i < trailerOutlines.Length; i++)
            {
                trailerOutlines[i] = new GameObject("TrailerOutline" + i.ToString("D2"));
                trailerOutlines[i].transform.parent = vehiclePlacement.transform;

                trailerOutlines[i].transform.localPosition = GameManager.Instance.Trailers[i].transform.localPosition;
            }
        }

        if(arrowDown != null)
        {
            // From here on, arrowDown refers to a scene instance at this object's origin rather
            // than the prefab. It stays hidden until every waypoint is visited.
            arrowDown = Instantiate(arrowDown);
            arrowDown.transform.parent = transform;
            arrowDown.transform.localPosition = Vector3.zero;
            arrowDown.SetActive(false);
        }


        #endregion

		cabOutline.transform.localPosition = GameManager.Instance.Vehicle.transform.localPosition;
        pointerArrow = CreatePointer(size.totalBounds.center, vehiclePlacement.transform);

        #region  CREATE OUTLINES

        //Green area
        if (stretchableArea != null)
        {
            stretchableAreaInstance = Instantiate(stretchableArea);
            stretchableAreaInstance.transform.parent = vehiclePlacement.transform;

            // Each axis gets one strip width of padding per side, so a total size of (2, 3, 8)
            // becomes (3, 4, 9).
            stretchableAreaInstance.Size = size.totalBounds.size + Vector3.one * defaultOutlineWidth * 2f;

            // Drops the area centre onto the parent's ground plane by converting it to local
            // space, zeroing y and converting it back.
            Vector3 pos = vehiclePlacement.transform.InverseTransformPoint(size.totalBounds.center);
            pos.y = 0;
            pos = vehiclePlacement.transform.TransformPoint(pos);
            stretchableAreaInstance.Position = pos;

            stretchableAreaInstance.transform.localRotation = vehiclePlacement.transform.localRotation;

            stretchableAreaInstance.Enabled = false;
        }

        #endregion


        //Make the outline local position zero for y
        Vector3 newPos = cabOutline.transform.localPosition;
        // Zeroing y must come before CreatePlacementTrigger, which derives the collider centre
        // from the outline's current position.
        newPos.y = 0;
        cabOutline.transform.localPosition = newPos;


        // --> TRUCK PLACEMENT TRIGGER <--
        Bounds placementBounds = size.cabBounds;
        // Vector3.Scale multiplies per axis, so a cab size of (2, 3, 4) with a scale of (1, 1,
        // 0.5) gives (2, 3, 2) around the same centre.
        placementBounds.size = Vector3.Scale(size.cabBounds.size, placementColliderScale);
        CreatePlacementTrigger(cabOutline, placementBounds, cabinTag);



        if (trailerOutlines != null)
        {
            for (int i = 0; i < trailerOutlines.Length; i++)
            {
                //Make the outline local position zero for y
                newPos = trailerOutlines[i].transform.localPosition;
                // Trailers follow the same order: zero y, then build the trigger from their own
                // bounds.
                newPos.y = 0;
                trailerOutlines[i].transform.localPosition = newPos;

                placementBounds = size.trailersBounds[i];
                placementBounds.size = Vector3.Scale(size.trailersBounds[i].size, placementColliderScale);
                CreatePlacementTrigger(trailerOutlines[i], placementBounds, trailerTag);
            }
        }


        // The whole assembly is moved onto this object only after every trigger has been built in
        // world-origin space.
        vehiclePlacement.transform.position = transform.position;
        vehiclePlacement.transform.rotation = transform.rotation;
        vehiclePlacement.transform.parent = transform;

        if (useFixedFinishMarker && fixedFinishMarker != null)
        {
            // A tow truck's marker goes to the cab outline's world position with a fixed depth
            // scale. Other vehicles get the marker at this object, scaled from the total bounds.
            if (Settings.GameSettings.Instance.levelSettings.VehicleType == VehicleType.Tow_Truck)
            {
                CreateFixedFinishMarker(cabOutline.GetComponent<BoxCollider>().bounds, cabOutline.transform.position, true);
            }
            else
            {
                CreateFixedFinishMarker(size.totalBounds, Vector3.zero, false);
            }
        }
        else
        {
            // we create the outline only when we don't use a default marker (those markers had an outline on them)
            CreateOutline(size.totalBounds);
        }

        // CreatePointer gives null when no pointer prefab is set, which skips the arrow animation.
        if (pointerArrow != null)
        {
            MoveArrow(new Vector3(pointerArrow.transform.localPosition.x, 0, 
                                pointerArrow.transform.localPosition.z - size.totalBounds.extents.z * 0.8f), size.totalBounds.size.z);
        }

        // Visibility 0 also deactivates the whole vehiclePlacement object, so the placement
        // triggers stay inactive until visibility rises above 0.1.
        SetVisibilityForFixedFinishMarker(0);
    }

    void CreateFixedFinishMarker(Bounds bounds, Vector3 _pos, bool isTowTruck = false)
    {
        fixedFinishMarkerGO = Instantiate(fixedFinishMarker);

        // Only direct children are scanned; if several are named WallFilled, the last one is kept.
        for (int i = 0; i < fixedFinishMarkerGO.transform.childCount; i++)
        {
            if (fixedFinishMarkerGO.transform.GetChild(i).name == "WallFilled")
            {
                fixedFinishMarkerGO_wall = fixedFinishMarkerGO.transform.GetChild(i).gameObject;
            }
        }
        // The pose is set in world space first, and parenting comes last; Unity keeps the world
        // pose when a transform's parent is assigned.
        fixedFinishMarkerGO.transform.localRotation = Quaternion.identity;
        fixedFinishMarkerGO.transform.localPosition = Vector3.zero;
        if (isTowTruck)
        {
            fixedFinishMarkerGO.transform.position = _pos;
        }
        else
        {
            fixedFinishMarkerGO.transform.position = transform.position;
        }
        
        fixedFinishMarkerGO.transform.rotation = transform.rotation;
        // Depth scale is 15% of the bounds' z size, so a vehicle 10 units deep gives 1.5.
        Vector3 scale = new Vector3(1, 1, bounds.size.z * 0.15f);
        if (isTowTruck)
        {
            // make the tow marker bigger, to prevent the player from crashing into it too often
            scale = new Vector3(1, 1, 1.35f);
        }
        fixedFinishMarkerGO.transform.localScale = scale;
        fixedFinishMarkerGO.transform.parent = transform;
    }

        GameObject CreateOutline(Bounds bounds)
    {
        if (frame != null)
        {
            // The frame is placed at this object's pose and parented to it; a bounds depth of 10
            // becomes a frame depth of 10.8.
            FrameVisual frameInstance = Instantiate(frame);
            frameInstance.transform.localRotation = Quaternion.identity;
            frameInstance.Size = bounds.size * 1.08f; //quickfix to sync transparent outline with actual levelElement
            frameInstance.name = "OutlineFrame";
            frameInstance.transform.localPosition = Vector3.zero;

            frameInstance.transform.position = transform.position;
            frameInstance.transform.rotation = transform.rotation;
            frameInstance.transform.parent = transform;

            return frameInstance.gameObject;
        }

        return null;
    }

    void CreatePlacementTrigger(GameObject outlineObject, Bounds outlineBounds, string outlineTag)
    {
        BoxCollider collider = outlineObject.AddComponent<BoxCollider>();
        collider.isTrigger = true;

        // A null or empty tag leaves the collider with its existing tag.
        if(!string.IsNullOrEmpty(outlineTag))
        {
            collider.tag = outlineTag;
        }

        collider.size = outlineBounds.size;
        // The collider centre is local but is computed as a world difference. The two agree
        // because the outline still has no rotation or scale under the origin-based parent.
        collider.center = outlineBounds.center - outlineObject.transform.position;
    }

    GameObject CreatePointer(Vector3 position, Transform outlineParent)
    {
        if(pointer != null)
        {
            GameObject pointerGO = Instantiate(pointer);
            pointerGO.transform.parent = outlineParent;

            position.y = 0;
            pointerGO.transform.position = position;

            return pointerGO;
        }

        // This path returns the unset pointer field, so callers receive null.
        return pointer;
    }

    void MoveArrow(Vector3 startingPos, float boxSize)
    {
        pointerArrow.transform.localPosition = startingPos;

        Vector3 endingPos = new Vector3(startingPos.x, startingPos.y, startingPos.z + boxSize * 0.8f);

        // iTween repeats the local move every 2 seconds, jumping back to the start on each cycle.
        iTween.MoveTo(pointerArrow, iTween.Hash("position", endingPos, "islocal", true, "time", 2f, "looptype", iTween.LoopType.loop));
    }


    public void SetVisibilityForFixedFinishMarker(float visibility)
    {
        // Above 0.1, the marker and the whole placement, triggers included, are switched on, and
        // above 0.75 the wall is also shown. So 0.9 shows everything, 0.5 hides only the wall, and
        // 0 hides everything.
        bool active = (visibility > 0.1f);
        // Unity's bool conversion treats a destroyed object as false as well as null.
        if(fixedFinishMarkerGO)
		    fixedFinishMarkerGO.SetActive(active);
        if(vehiclePlacement)
		    vehiclePlacement.SetActive(active);

        if (fixedFinishMarkerGO_wall != null)
        {
            if (visibility > 0.75f)
            {
                fixedFinishMarkerGO_wall.SetActive(true);
            }
            else
            {
                fixedFinishMarkerGO_wall.SetActive(false);
            }
        }
    }
}
