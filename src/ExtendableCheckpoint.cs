/*
 * Scores how well the player's vehicle is parked inside a trigger checkpoint, and once the vehicle
 * is stopped precisely enough it hands off to an ICheckpointExtension on the same object. Vehicle
 * colliders entering the trigger mark the finish zone. While this checkpoint is the
 * WaypointManager's active waypoint, Update checks the vehicle's speed and a precision score built
 * from ground-plane distances and optional heading angles against requiredPrecision. When both
 * pass, Update subscribes to the extension's events and starts it; the extension's start callback
 * marks the waypoint visited, and its end callback clears isRegistered. Outline frame, arrow,
 * on-screen text and element parameter save and load follow this state, and the rewind methods let
 * the state recorder unhook and rehook the extension.
 */
using System.Collections;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Utilities;
using ParkingGame.Waypoints;
using UnityEngine;
using System;
using System.Linq;


public class ExtendableCheckpoint : Waypoint, IParkingPoint
{
  public bool waypointVisual = true;
  public bool writeText = true;
  /// <summary>
  /// Score between 0 and 1 that ParkingPrecision must reach; loaded from and saved to element
  /// parameters under "requiredPrecision".
  /// </summary>
  public float requiredPrecision = 0.7f;
  /// <summary>
  /// When true, sizing and scoring cover the whole vehicle with its trailers; otherwise the cab
  /// bounds and the cab position are used.
  /// </summary>
  public bool calculateTrailer;
  /// <summary>
  /// Set once this component has subscribed to and started the extension; the state recorder reads
  /// and restores it so subscriptions can be rebuilt after a rewind.
  /// </summary>
  public bool isRegistered;
  /// <summary>
  /// Lets SetActive turn the waypoint visual back on when it was disabled.
  /// </summary>
  public bool drawBottom;
  /// <summary>
  /// Only with calculateTrailer off and a trailer on the vehicle does this shift the waypoint
  /// visual forward in SetupVisual.
  /// </summary>
  public bool checkIfMove;
  public GameObject timerObj;
  public Vector3 textOffset;
  public float CounterTimeDeactivation;
  /// <summary>
  /// Adds heading alignment to the precision score; without it only distance counts and alignment
  /// stays at its last value.
  /// </summary>
  public bool includeAngleInCalculation;
  private readonly string goText = "GO!";
  private readonly string stopText = "STOP!";
  private GameObject timerObjectInstance;

  /// <summary>
  /// Stops ShowBusIndicator and HideBusIndicator from firing again while the indicator state is
  /// unchanged.
  /// </summary>
  private bool busIndicatorShown;
  private exSpriteFont timer;
  /// <summary>
  /// Number of vehicle-layer colliders inside the trigger; the zone counts as entered on the first
  /// and as left when the count returns to zero.
  /// </summary>
  private int collidersCount;

  private GameObject truckPlacement;
  /// <summary>
  /// Trailer outline objects, indexed in step with GameManager.Instance.Trailers.
  /// </summary>
  private GameObject[] trailerPlacement;

  /// <summary>
  /// Also marks that GetTruckPlacement has cached the frame and arrow; SetActive does nothing until
  /// this is set.
  /// </summary>
  private GameObject vehiclePlacement;
  private FrameVisual outlineFrame;
  private GameObject arrow;

  private VehicleVisualPlacement visualPlacement;

  public bool IsInFinishZone
  {
    get;
    private set;
  }

  public float RequiredPrecision
  {
    get
    {
      return requiredPrecision;
    }
  }

  public float ParkingPrecision
  {
    get;
    private set;
  }

  private CheckPointCounter counter;
  public bool IsInFinishZoneStopped
  {
    get;
    private set;
  }

  public event Action<ExtendableCheckpoint> ParkingStarted;
  public event Action<ExtendableCheckpoint> ShowBusIndicator;
  public event Action<ExtendableCheckpoint> HideBusIndicator;

  ICheckpointExtension myExtension;

  /// <summary>
  /// Summed distance, in world units, at which the distance part of the score reaches zero.
  /// </summary>
  private float maxRewardedDistance = 20.0f;
  public float maxApproachAngle = 20.0f;

  /// <summary>
  /// Last computed truck and trailer values and their sums, kept between frames; alignment also
  /// picks the STOP or TURN AROUND text in Update.
  /// </summary>
  private float[] distances;
  private float distance;
  private float distanceMultiplier;
  private float[] angles;
  private float alignment;
  private float angleMultiplier;
  /// <summary>
  /// If no vehicle exists yet, text setup waits for LevelLoaded. The counter is taken from its
  /// static instance when one exists.
  /// </summary>
  protected override void Start()
  {
    base.Start();
    visualPlacement = GetComponent<VehicleVisualPlacement>();

    myExtension = GetComponent<ICheckpointExtension>();
    if (GameManager.Instance.Vehicle != null)
    {
      InitTextObject();
    }
    else
    {
      GameManager.Instance.LevelLoaded += HandleVehicleLoaded;
    }
    if (counter == null&&CheckPointCounter.instance!=null)
    {
      counter = CheckPointCounter.instance;
    }


  }

  private void OnDisable()
  {
    if (timer != null)
    {
      timer.text = string.Empty;
    }
  }

  /// <summary>
  /// Runs once because it unsubscribes itself. It caches the placement outlines, frame and arrow
  /// before fading the frame out and building the label.
  /// </summary>
  private void HandleVehicleLoaded()
  {
    GameManager.Instance.LevelLoaded -= HandleVehicleLoaded;
    GetTruckPlacement();
    SetVehiclePlacementFrameColor(0.0f);
    InitTextObject();
    if (counter == null&&CheckPointCounter.instance!=null)
    {
      counter = CheckPointCounter.instance;
    }
  }

  /// <summary>
  /// Instantiates the timer prefab and attaches a TranslatePosition that keeps it over this
  /// checkpoint on screen. The label is the exSpriteFont on the prefab's first child.
  /// </summary>
  private void InitTextObject()
  {
    if (timerObj != null)
    {
      timerObjectInstance = Instantiate(timerObj);
      // Fallback length used when there is no waypoint visual; otherwise the visual's z size is
      // used.
      float size = 5;
      if (waypointVisualInstance != null)
      {
        size = waypointVisualInstance.Size.z;
      }
      timer = timerObjectInstance.transform.GetChild(0).GetComponent<exSpriteFont>();
      if (timer != null)
      {
        timer.text = string.Empty;
      }
      TranslatePosition translatePosition = timerObjectInstance.AddComponent<TranslatePosition>();
      translatePosition.guiCam = Camera.main;
      translatePosition.worldCam = CameraSettingsManager.Instance.CarCamera.camera;
      translatePosition.worldTarget = transform;
      // The offsets are world vectors taken from the checkpoint's orientation at this moment. For
      // example, a visual 5 long puts the cab-camera label 6 units ahead and 3 up, plus
      // textOffset.
      translatePosition.targetOffsetCabCam = size * 1.2f * translatePosition.worldTarget.forward + translatePosition.worldTarget.up * 3.0f + textOffset;
      translatePosition.targetOffsetOutsideCam = translatePosition.worldTarget.up * 4.0f + textOffset;
      translatePosition.scaleWithDistance = true;
      translatePosition.guiCamDepthOffset = 32;
    }
  }

  #region ICheckpointExtension event handlers

  /// <summary>
  /// Called by the extension when it begins. Disabling this component stops Update from scoring,
  /// and the base VisitWaypoint marks the waypoint visited without running this class's override,
  /// which sets the finish zone and raises ParkingStarted.
  /// </summary>
  private void HandleExtensionStarted()
  {
    enabled = false;
    base.VisitWaypoint();
  }

  /// <summary>
  /// Called by the extension when it ends; fades the frame out and clears isRegistered so a later
  /// pass can start the extension again.
  /// </summary>
  private void HandleExtensionEnded()
  {
    SetVehiclePlacementFrameColor(0.0f);
    isRegistered = false;
  }

  #endregion ICheckpointExtension event handlers

  /// <summary>
  /// Runs only while the game is started, a vehicle exists and time is not paused. If this is not
  /// the active waypoint, the label is cleared. Inside the zone the vehicle is scored; outside it
  /// the label shows STOP.
  /// </summary>
  private void Update()
  {
    if (!GameManager.Instance.IsGameStarted || GameManager.Instance.Vehicle == null || Time.timeScale == 0.0f) { return; }

    if (WaypointManager.Instance.ActiveWaypoint != this)
    {
      if (timer != null && timer.text != string.Empty && writeText) { timer.text = string.Empty; }
    }
    else if (IsInFinishZone)
    {


      CalculateEndZone();
      // The precision compared here is the value CalculateParkingPrecision stored on an earlier
      // frame in the last branch below; it is not recalculated while the extension stays
      // registered.
      if (EndZone() && WaypointManager.Instance.ActiveWaypoint == this && this.enabled)
      {
        // Needs the timer label; without one the extension is never started.
        if (timer != null && !myExtension.IsRegistered)
        {
          myExtension.ExtensionStarted += HandleExtensionStarted;
          myExtension.ExtensionEnded += HandleExtensionEnded;
          myExtension.StartExtension();
          isRegistered = true;
        }
        if (!busIndicatorShown)
        {
          OnShowBusIndicator();
          busIndicatorShown = true;
        }
      }
      else if (myExtension.IsRegistered)
      {
        // If the check fails while the extension is registered, an inactive extension is
        // unsubscribed and stopped. An active one keeps running, and only the counter text is
        // cleared.
        if (!myExtension.IsActive)
        {
          myExtension.ExtensionStarted -= HandleExtensionStarted;
          myExtension.ExtensionEnded -= HandleExtensionEnded;
          myExtension.StopExtension();
          isRegistered = false;
        }
        else
        {
          if (counter != null && counter.GetText() != string.Empty)
          {
            counter.SetText(string.Empty);
          }
        }

      }
      else
      {
        if (timer != null && writeText)
        {
          // alignment is the truck heading error plus the trailer heading error. Without trailer
          // scoring the truck angle counts twice, so a truck 45 degrees off already reaches 90 and
          // shows TURN AROUND.
          if (alignment < 90)
            timer.text = stopText;
          else
            timer.text = "TURN AROUND!";
        }
        CalculateParkingPrecision();
        if (busIndicatorShown)
        {
          OnHideBusIndicator();
          busIndicatorShown = false;
        }
      }
    }
    else
    {
      if (timer != null && writeText) { timer.text = stopText; }
    }
  }

  /// <summary>
  /// The first vehicle collider to enter turns the component on and visits the waypoint. Later
  /// colliders only raise the count.
  /// </summary>
  public override void OnTriggerEnter(Collider collider)
  {
    if (collider.gameObject.layer == vehicleLayer)
    {
      if (collidersCount == 0)
      {
        enabled = true;
        VisitWaypoint();
      }

      collidersCount++;
    }
  }

  public void OnTriggerExit(Collider collider)
  {
    if (collider.gameObject.layer == vehicleLayer)
    {
      collidersCount--;

      // Clamped so that an exit without a matching counted entry cannot push the count below zero.
      if (collidersCount < 0)
      {
        collidersCount = 0;
      }

      if (collidersCount == 0)
      {
        IsInFinishZone = false;
      }
      if (timer != null && timer.text == goText && writeText)
      {
        timer.text = string.Empty;
      }
      // Hides the counter font unless the counter shows the GO text.
      if (counter != null && counter.GetText() != goText)
        counter.SetFontActive(false);

      // A visited checkpoint fades its frame out once the vehicle leaves.
      if (IsVisited)
      {
        SetVehiclePlacementFrameColor(0.0f);
      }
    }
  }

  /// <summary>
  /// Destroys the label object and removes every subscription this component may have added.
  /// </summary>
  protected override void OnDestroy()
  {
    timer = null;
    if (timerObjectInstance != null)
    {
      Destroy(timerObjectInstance);
    }

    base.OnDestroy();

    if (GameManager.Instance != null)
    {
      GameManager.Instance.LevelLoaded -= HandleVehicleLoaded;
    }

    #region ICheckpointExtension subscriptions
    if (myExtension != null)
    {
      myExtension.ExtensionStarted -= HandleExtensionStarted;
      myExtension.ExtensionEnded -= HandleExtensionEnded;
    }
    #endregion ICheckpointExtension subscriptions
  }
  /// <summary>
  /// Unhooks and stops the extension when a rewind starts. isRegistered is cleared here; the
  /// recorder's SetFrame later restores it so ResetOnRewind can rehook.
  /// </summary>
  public void StartRewind()
  {
    if (myExtension != null)
    {
      myExtension.ExtensionStarted -= HandleExtensionStarted;
      myExtension.ExtensionEnded -= HandleExtensionEnded;
      myExtension.StopExtension();
    }
    isRegistered = false;
  }

  /// <summary>
  /// requiredPrecision is read by direct index, while textOffset and calculateTrailer are optional.
  /// textOffset is a three-element float array in x, y, z order, matching what
  /// ElementParametersSaving writes. The extension then reads its own keys from the same
  /// dictionary.
  /// </summary>
  protected override void ElementParametersLoaded()
  {
    base.ElementParametersLoaded();

    if (elementParameters != null)
    {
      requiredPrecision = (float)elementParameters["requiredPrecision"];
      object result;
      if (elementParameters.TryGetValue("textOffset", out result))
      {
        textOffset.x = ((float[])result)[0];
        textOffset.y = ((float[])result)[1];
        textOffset.z = ((float[])result)[2];
      }

      if (elementParameters.TryGetValue("calculateTrailer", out result))
      {
        calculateTrailer = (bool)result;
      }

      myExtension = GetComponent<ICheckpointExtension>();
      myExtension.ElementParametersLoaded(elementParameters);
    }
  }

  /// <summary>
  /// Writes the same three keys that ElementParametersLoaded reads, creating the dictionary if
  /// needed, then lets the extension add its own.
  /// </summary>
  protected override void ElementParametersSaving()
  {
    base.ElementParametersSaving();

    if (elementParameters == null)
    {
      elementParameters = new System.Collections.Generic.Dictionary<object, object>();
    }
    elementParameters["requiredPrecision"] = requiredPrecision;
    elementParameters["textOffset"] = new float[] { textOffset.x, textOffset.y, textOffset.z };
    elementParameters["calculateTrailer"] = calculateTrailer;

    myExtension = GetComponent<ICheckpointExtension>();
    myExtension.ElementParametersSaving(elementParameters);
  }

  /// <summary>
  /// Returns the checkpoint to its state before a visit. Extension handlers are removed only if
  /// they were added, and the extension resets too.
  /// </summary>
  public override void ResetObjectState()
  {
    base.ResetObjectState();

    if (timer != null)
    {
      timer.text = string.Empty;
    }
    SetVehiclePlacementFrameColor(0.0f);
    collidersCount = 0;
    busIndicatorShown = false;
    enabled = true;
    IsInFinishZone = false;
    #region ICheckpointExtension handling
    if (isRegistered)
    {
      myExtension.ExtensionStarted -= HandleExtensionStarted;
      myExtension.ExtensionEnded -= HandleExtensionEnded;
    }
    isRegistered = false;
    myExtension.ResetObjectState();
    #endregion ICheckpointExtension handling
  }

  /// <summary>
  /// The body is skipped until GetTruckPlacement has cached vehiclePlacement. Zero visibility means
  /// the vehicle has passed, so the component, bottom visual and truck outline are hidden. Any
  /// other value shows them and fades the frame to that visibility.
  /// </summary>
  public override void SetActive(float visibility)
  {
    if (vehiclePlacement)
      if (visibility == 0f)
      {
        //if WpV components exists and visibility shows truck went through WpV - disable WpV visual. if truck enters collider again it will visit component script

        enabled = false;
        if (waypointVisualInstance)
        {
          waypointVisualInstance.Enabled = false;
        }
        truckPlacement.SetActive(false);
        SetVehiclePlacementFrameColor(0f);
      }
      else
      {
        if (waypointVisualInstance)
        {
          if (!waypointVisualInstance.Enabled && drawBottom)
          {
            waypointVisualInstance.Enabled = true;
          }
          waypointVisualInstance.Visibility = visibility;
        }
        truckPlacement.SetActive(true);
        vehiclePlacement.SetActive(true);
        SetVehiclePlacementFrameColor(visibility);
        enabled = true;
      }
  }

  /// <summary>
  /// Without an outline frame, only the fixed finish marker and the arrow react. The arrow shows
  /// only at full visibility on the active waypoint.
  /// </summary>
  private void SetVehiclePlacementFrameColor(float visibility)
  {
    //set active state for fixed finish marker model
    if (outlineFrame == null)
    {
      if (visualPlacement != null && visualPlacement.useFixedFinishMarker)
      {
       visualPlacement.SetVisibilityForFixedFinishMarker(visibility);
      }

      if (arrow != null)
      {
        if (visibility == 1.0f && WaypointManager.Instance.ActiveWaypoint == this)
        {
          arrow.SetActive(true);
        }
        else
        {
          arrow.SetActive(false);
        }
      }
    }
    else
    {
      //if active pace - start coroutine to change colors
      if (visibility == 1.0f && WaypointManager.Instance.ActiveWaypoint == this)
      {
        // At full visibility on the active waypoint the frame fades to translucent green over half
        // a second.
        StartCoroutine(ColorChangeCourutine(new Color(0, 1.0f, 0, 0.75f), 0.5f));

        if (arrow != null)
        {
          arrow.SetActive(true);
        }
      }
      else
      {
        // Otherwise the frame fades to its default color with alpha scaled by visibility. For
        // example, alpha 0.8 at visibility 0.5 becomes 0.4, and visibility 0 fades it out.
        var targetColor = outlineFrame.DefaultColor;
        targetColor.a *= visibility;
        StartCoroutine(ColorChangeCourutine(targetColor, 0.5f));

        if (arrow != null)
        {
          arrow.SetActive(false);
        }
      }
    }

  }

  /// <summary>
  /// Uses real time, so the fade keeps its pace whatever Time.timeScale is. Lerp clamps its factor,
  /// so the last step, where elapsed time passes animationTime, lands exactly on the target.
  /// visibility follows the alpha separately.
  /// </summary>
  private IEnumerator ColorChangeCourutine(Color targetColor, float animationTime)
  {
    float startTime = Time.realtimeSinceStartup;
    float elapsedTime = 0.0f;
    Color startColor = outlineFrame.Color;

    while (elapsedTime < animationTime)
    {
      elapsedTime = Time.realtimeSinceStartup - startTime;
      outlineFrame.Color = Color.Lerp(startColor, targetColor, elapsedTime / animationTime);
      outlineFrame.visibility = Mathf.Lerp(startColor.a, targetColor.a, elapsedTime / animationTime);
      yield return null;
    }
  }

  /// <summary>
  /// Does not call the base implementation. It only marks the finish zone and raises
  /// ParkingStarted; the waypoint is marked visited later, when the extension starts.
  /// </summary>
  public override void VisitWaypoint()
  {
    Debug.Log("VISIT WAYPOINT " + IsVisited);
    if (!IsVisited && WaypointManager.Instance.ActiveWaypoint == this)
    {
      IsInFinishZone = true;
      OnParkingStarted();
    }

  }

  /// <summary>
  /// Runs only in play mode. Sizes the trigger and the optional visual to the vehicle bounds: the
  /// whole vehicle with calculateTrailer, the cab only otherwise.
  /// </summary>
  protected override void SetupVisual()
  {
    if (Application.isPlaying)
    {
      if (waypointVisual)
      {
        GameObject go = Resources.Load(waypointVisualPath) as GameObject;
        go = Instantiate(go);

        waypointVisualInstance = go.GetComponent<WaypointVisual>();
      }

      BoxCollider boxCollider = (BoxCollider)GetComponent<Collider>();

      Vector3 size;
      if (calculateTrailer)
      {
        size = GameManager.Instance.VehicleSize.totalBounds.size;
      }
      else
      {
        size = GameManager.Instance.VehicleSize.cabBounds.size;
      }
      if (waypointVisual)
      {
        waypointVisualInstance.Size = size;
      }
      // The collider keeps its own height. Width and length are divided by local scale so the
      // world size matches the bounds; for example, 10 units long at scale 2 gives a local size of
      // 5.
      size.y = boxCollider.size.y;
      size.x = size.x / transform.localScale.x;
      size.z = size.z / transform.localScale.z;
      boxCollider.size = size;
      if (waypointVisual)
      {
        waypointVisualInstance.Position = transform.position;
        //if second line checked it means truck waypoints were replaced
        if (!calculateTrailer && checkIfMove && GameManager.Instance.Vehicle.GetComponentInChildren<TrailerController>() != null)
        {
          // Moves the visual forward by half the full vehicle length minus the collider length
          // computed above.
          waypointVisualInstance.transform.localPosition += transform.forward *(GameManager.Instance.VehicleSize.totalBounds.size.z/2 - size.z);
        }

        waypointVisualInstance.transform.localRotation = transform.localRotation;
        // The visual starts disabled; SetActive turns it on when drawBottom is set.
        waypointVisualInstance.Enabled = false;
        waypointVisualInstance.transform.parent = transform;
      }
    }
  }
  private void CalculateEndZone()
  {
    // A speed below 0.22 counts as stopped.
    IsInFinishZoneStopped = GameManager.Instance.Vehicle.Velocity < 0.22f;
  }

  private void CalculateParkingPrecision()
  {
    ParkingPrecision = CalculatePrecisionMultiplier();
  }

  private bool EndZone()
  {
    return IsInFinishZoneStopped && (ParkingPrecision >= requiredPrecision);
  }

  /// <summary>
  /// Distance score is clamp01((20 - summed distance) / 20); for example, 5 units off gives 0.75.
  /// With angles, the angle score is clamp01((20 - summed degrees) / 20 + 0.05); for example, 10
  /// degrees gives 0.55, and the result is (0.75 + 0.55 * 0.75) / 2 = 0.58. The angle term can only
  /// lower the score below the distance score alone.
  /// </summary>
  public float CalculatePrecisionMultiplier()
  {
    distances = CalculateDistances(GetTruckPlacement(), GetTrailerPlacement());
    distance = distances.Sum();
    distanceMultiplier = Mathf.Clamp01((maxRewardedDistance - distance) / maxRewardedDistance);
    if (includeAngleInCalculation)
    {
      angles = CalculateAngles(truckPlacement, GetTrailerPlacement());
      alignment = angles.Sum();
      angleMultiplier = Mathf.Clamp01((maxApproachAngle - alignment) / maxApproachAngle + 0.05f);

      return (distanceMultiplier + angleMultiplier * distanceMultiplier) / 2.0f;
    }
    else
      return distanceMultiplier;
  }

  /// <summary>
  /// Returns the truck heading error and the trailer error in degrees. The trailer error is the
  /// average over all trailers with trailer scoring, or a copy of the truck error otherwise.
  /// </summary>
  private float[] CalculateAngles(GameObject truckPlacement, GameObject[] trailerPlacement)
  {
    float angleTruck = 0.0f;
    float angleTrailer = 0.0f;

    if (GameManager.Instance.Vehicle != null)
    {
      angleTruck = Vector3.Angle(GameManager.Instance.Vehicle.transform.forward, truckPlacement.transform.forward);
    }

    if (GameManager.Instance.Trailers != null && calculateTrailer)
    {
      float trailerAngleSum = 0;
      for (int i = 0; i < GameManager.Instance.Trailers.Length; i++)
      {
        trailerAngleSum += Vector3.Angle(GameManager.Instance.Trailers[i].transform.forward, trailerPlacement[i].transform.forward);
      }

      angleTrailer = trailerAngleSum / GameManager.Instance.Trailers.Length;
    }
    else
    {
      angleTrailer = angleTruck;
    }

    return new float[] { angleTruck, angleTrailer };
  }
  public float[] CalculateDistances()
  {
    return CalculateDistances(GetTruckPlacement(), GetTrailerPlacement());
  }

  /// <summary>
  /// Caches the trailer outlines from VehicleVisualPlacement on first use.
  /// </summary>
  private GameObject[] GetTrailerPlacement()
  {
    if (trailerPlacement == null)
    {
      trailerPlacement = transform.GetComponent<VehicleVisualPlacement>().trailerOutlines;
    }

    return trailerPlacement;
  }

  /// <summary>
  /// Caches the cab outline. On first call it also caches the vehicle placement, the outline frame
  /// and the arrow, which is the object holding an iTween component among the children, inactive
  /// ones included.
  /// </summary>
  private GameObject GetTruckPlacement()
  {
    if (truckPlacement == null)
    {
      truckPlacement = transform.GetComponent<VehicleVisualPlacement>().cabOutline;
    }
    if (vehiclePlacement == null)
    {
      vehiclePlacement = transform.GetComponent<VehicleVisualPlacement>().vehiclePlacement;
      outlineFrame = transform.GetComponentInChildren<FrameVisual>(true);
      arrow = transform.GetComponentInChildren<iTween>(true).gameObject;
    }

    return truckPlacement;
  }

  /// <summary>
  /// Distances are measured on the ground plane, with heights zeroed. The trailer entry averages
  /// each trailer against its outline. Without trailer scoring but with a trailer attached it
  /// copies the truck distance, so the sum counts the truck twice; with no trailer it stays 0.
  /// </summary>
  private float[] CalculateDistances(GameObject truckPlacement, GameObject[] trailerPlacement)
  {
    float distanceTruck = 0.0f;
    float distanceTrailer = 0.0f;

    Vector3 truckRealPos = GameManager.Instance.Vehicle.transform.position;
    truckRealPos.y = 0.0f;
    Vector3 truckPlacementPos = truckPlacement.transform.position;
    truckPlacementPos.y = 0.0f;

    if (GameManager.Instance.Vehicle != null)
    {
      distanceTruck = Vector3.Distance(truckRealPos, truckPlacementPos);
    }

    if (GameManager.Instance.Trailers != null && calculateTrailer)
    {
      float trailerDistanceSum = 0.0f;
      for (int i = 0; i < GameManager.Instance.Trailers.Length; i++)
      {
        Vector3 trailerRealPos = GameManager.Instance.Trailers[i].transform.position;
        Vector3 trailerPlacementPos = trailerPlacement[i].transform.position;

        trailerRealPos.y = 0.0f;
        trailerPlacementPos.y = 0.0f;

        trailerDistanceSum += Vector3.Distance(trailerRealPos, trailerPlacementPos);
      }
      distanceTrailer = trailerDistanceSum / GameManager.Instance.Trailers.Length;
    }
    else if (GameManager.Instance.Trailer != null)
    {
      distanceTrailer = distanceTruck;
    }

    return new float[] { distanceTruck, distanceTrailer };
  }

  /// <summary>
  /// Moves a gear stick that is in state 0 up one state; otherwise re-raises its current event. The
  /// stick comes from the current steering setup object.
  /// </summary>
  public static void RefreshCarGearStick()
  {
    GearStick gearStick = SteeringOptionsManager.Instance.CurrentSteeringSetupObject.GetComponentInChildren<GearStick>();
    if (gearStick.State == 0)
    {
      gearStick.IncreaseState();
    }
    else
    {
      gearStick.CallEvent();
    }
  }

  /// <summary>
  /// Shows or hides the gearbox and the steering buttons together, if a steering options manager
  /// exists.
  /// </summary>
  public static void TurnHUDDisplay(bool val)
  {
    if (SteeringOptionsManager.Instance != null)
    {
      SteeringOptionsManager.Instance.ChangeGearBoxVisibility(val);
      SteeringOptionsManager.Instance.ChangeButtonSteers(val);

    }

  }

  /// <summary>
  /// Rehooks the extension when the recorder has restored isRegistered to true. Zeroing the
  /// collider count means the next vehicle entry runs VisitWaypoint again.
  /// </summary>
  public void ResetOnRewind()
  {
    if (isRegistered)
    {
      myExtension.ExtensionStarted += HandleExtensionStarted;
      myExtension.ExtensionEnded += HandleExtensionEnded;
    }
    collidersCount = 0;
  }

  /// <summary>
  /// Raises ParkingStarted with this checkpoint, if anyone is subscribed.
  /// </summary>
  private void OnParkingStarted()
  {
    if (ParkingStarted != null)
    {
      ParkingStarted(this);
    }
  }

  private void OnShowBusIndicator()
  {
    if (ShowBusIndicator != null)
    {
      ShowBusIndicator(this);
    }
  }

  private void OnHideBusIndicator()
  {
    if (HideBusIndicator != null)
    {
      HideBusIndicator(this);
    }
  }
}
