/*
 * Runs a timed fire-patrol mode: on level load it gathers the FirePatrolPoint objects in the
 * scene, picks one within a random distance band around the vehicle and gives the player a time
 * budget built from distance, points scored so far and remote parameters. Update counts that
 * budget down once the vehicle moves. When time runs out it either ends the run or makes a single
 * video-ad continue offer, and while the truck is parked at the point it advances an extinction
 * progress that, when full, scores the point and picks the next. Two arrows parented to the
 * vehicle, one for the outside camera and one for the cabin camera, turn toward the current point.
 * Game manager, menu and camera events are hooked in Awake and unhooked in OnDestroy; Awake
 * replays the vehicle and level handlers when those events already happened. The best score comes
 * from PlayerPrefs in Start and is written back when a run ends with a new record.
 */
using System;
using System.Collections.Generic;
using ParkingGame.Cameras;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using Settings;
using UnityEngine;
using CameraType = ParkingGame.Cameras.CameraType;
using Random = UnityEngine.Random;

namespace ParkingGame.FirePatrol
{
    public class FirePatrolSystem : LevelElement
    {
        /// <summary>
        /// PlayerPrefs key for the best point count; Start reads it and EndPatrol writes it only
        /// when isHighScore is set.
        /// </summary>
        public static string key_pref_achievedPatrolPointsBest = "achievedPatrolPointsBest";

        public static string key_XML_TimePerDistance = "FP_Time_Per_Distance";
        /// <summary>
        /// Names of remote parameters; UpdateConfig passes these to PluginManagerUtil with a
        /// fallback value and stores the results in the properties of the external parameters
        /// region.
        /// </summary>
        public static string key_XML_DistanceCalculationsType = "FP_Distance_Calculations_Type";
        public static string key_XML_BaseAdditionalTime = "FP_Base_Additional_Time";
        public static string key_XML_Start_Bonus_Time = "FP_Start_Bonus_TimeDistance";
        public static string key_XML_Num_Of_Points_With_Bonus = "FP_Num_Of_Points_With_Bonus";

        public static string key_XML_Min_Search_Distance = "FP_Min_Search_Distance";

        public static string key_XML_Max_Search_Distance = "FP_Max_Search_Distance";

        public static string key_XML_Chance_To_Load_Far_Point = "FP_Chance_To_Load_Far_Point";
        public static string key_XML_Chance_To_Load_Close_Point = "FP_Chance_To_Load_Close_Point";

        public static string key_XML_Far_Distance = "FP_Far_Distance";
        public static string key_XML_Close_Distance = "FP_Close_Distance";

        public static string key_XML_Fire_Patrol_Finish_Cross_Promo = "FP_FIRE_PATROL_FINISH_CROSS_PROMO";

        public static string key_XML_TimePerDistance_Max = "FP_Time_Per_Distance_Max";

        public static string key_XML_TimePerDistance_Min = "FP_Time_Per_Distance_Min";
        public static string key_XML_TimePerDistance_OneLevelDecrease = "FP_Time_Per_Distance_OneLevelDecrease";
        public static string key_XML_CoinsBonusPerOnePoint = "FP_CoinsBonusPerOnePoint";
        public static string key_XML_CoinsBonusPerNewHighScoreDiff = "FP_CoinsBonusPerNewHighScoreDiff";
        public static string key_XML_FP_ADS_FREQUENCY = "FP_ADS_FREQUENCY";

        public static string key_XML_ManimpulateBaseAdditionalTime = "FP_Manimpulate_Base_Additional_Time";

        public static string key_XML_VideoAdBonusTime = "FP_VideoAdBonusTime";
        
        /// <summary>
        /// True while the continue-by-video menu is open; it keeps Update from reacting to TimeLeft
        /// &lt;= 0 again and tells MenuClosed whether a close means refusal.
        /// </summary>
        private bool videoHandling;
        /// <summary>
        /// Successful video continues in this run; the offer is made only while this is zero, and
        /// Instance_LevelLoaded resets it.
        /// </summary>
        private int videoAttemptsThisRun;

        /// <summary>
        /// Best point count, raised by OnAchievedPatrolPointsCountChange as soon as the running
        /// count passes it, so during a record run it already equals the current count.
        /// </summary>
        public int achievedPatrolPointsBest;
        /// <summary>
        /// Backing field of AchievedPatrolPoints; writing it directly skips the change event, the
        /// sound and the high-score tracking.
        /// </summary>
        public int achievedPatrolPoints;
        
        /// <summary>
        /// Candidate targets, rebuilt on each level load; target choice filters them by distance
        /// only, so finished points stay eligible.
        /// </summary>
        public List<FirePatrolPoint> firePatrolPoints;
        /// <summary>
        /// Points finished this run in the order they were done; recreated on level load.
        /// </summary>
        public List<FirePatrolPoint> visitedPoints;

        #region animation

        /// <summary>
        /// Extinction progress: parked time divided by extinctionTime, pinned to 1 when the point
        /// is finished.
        /// </summary>
        public float fireFightProgress;

        #endregion

        #region arrow

        /// <summary>
        /// Instantiated twice in Instance_VehicleLoaded, once for the outside view and once for the
        /// cabin view.
        /// </summary>
        public ArrowLookAt arrowPrefab;

        #endregion

        public FirePatrolPoint currentPatrolPoint;
        /// <summary>
        /// Seconds the truck must stay parked, measured on the game manager's ElapsedTime clock.
        /// </summary>
        public float extinctionTime = 5.0f;

        /// <summary>
        ///     Time on submit
        /// </summary>
        public float fireFightStarted;

        /// <summary>
        ///     Calculated from fireFightStarted and the game's elapsed time
        /// </summary>
        public float timeSinceFireFightStarted;

        /// <summary>
        ///     Time left for the player to the parkingspot
        /// </summary>
        public float TimeLeft;

        /// <summary>
        /// Absolute deadline on the ElapsedTime_v2 clock: the time the target was set plus
        /// patrolPoint_Time, raised by VideoAdBonusTime on a video continue.
        /// </summary>
        private float patrolPoint_MaxTime;
        /// <summary>
        /// Budget in whole seconds for the current point, computed in EnableFirePatrolPoint.
        /// </summary>
        private float patrolPoint_Time;

        /// <summary>
        /// Starts true so that the first ArrowEnabled = false passes the inequality check in the
        /// setter and hides the arrow.
        /// </summary>
        private bool _arrowEnabled = true;
        private Transform arrowTransform;
        private Transform arrowTransformCabin;
        private ArrowLookAt arrowLookAt;
        private ArrowLookAt arrowLookAtCabin;
        private Vehicle vehicle;
        private Vector3 relativePos;
        private Vector3 yawAngles;
        private Quaternion lookRotation;
        /// <summary>
        /// True from Item_ParkingStarted until extinction completes; the countdown branch of Update
        /// is skipped meanwhile.
        /// </summary>
        private bool parkingStarted;
        /// <summary>
        /// Cleared when a fire fight starts; the countdown resumes only after it is set again by
        /// vehicle movement over 0.1 or by GameStarted.
        /// </summary>
        private bool goToNextPoint;
        /// <summary>
        /// Set when the running count passes the stored best; EndPatrol then saves the best and
        /// reports the record.
        /// </summary>
        private bool isHighScore;
        private FirePatrolStarsBar firePatrolStarsBar;
        /// <summary>
        /// Points scored beyond the best held at run start, e.g. best 4 and a run reaching 7 gives
        /// 3 (increments at 5, 6 and 7).
        /// </summary>
        private int highScoreDiff;
        private static FirePatrolSystem instance;
        public int adsCnt;
        /// <summary>
        /// Last camera type received from CameraSettingsManager.
        /// </summary>
        private CameraType cameraType;

        #region external parameters

        /// <summary>
        ///     Calculations type
        ///     0 =  Mathf.Abs(vehiclePos.x - patrolPos.x) + Mathf.Abs(vehiclePos.z - patrolPos.z)
        ///     1 =  Vector3.Distance(vehiclePos, patrolPos)
        /// </summary>
        public int DistanceCalculationsType { get; private set; }

        /// <summary>
        ///     Base additional time for each point
        /// </summary>
        public float BaseAdditionalTime { get; private set; }

        /// <summary>
        ///     Additional time for first "x" point
        /// </summary>
        public float StartBonusTime { get; private set; }

        /// <summary>
        ///     For this point player will get additional time (StartBonusTime)
        /// </summary>
        public float NumOfPointsWithBonus { get; private set; }

        /// <summary>
        ///     Minimum distance to search the next target
        /// </summary>
        public float MinSearchDistance { get; private set; }

        /// <summary>
        ///     Max distance to search the next target
        /// </summary>
        public float MaxSearchDistance { get; private set; }

        /// <summary>
        ///     Chance to load far target (distance bigger than FarDistance)
        /// </summary>
        public float ChanceToLoadFarPoint { get; private set; }

        /// <summary>
        ///     Chance to load close target (distance smaller than CloseDistance)
        /// </summary>
        public float ChanceToLoadClosePoint { get; private set; }

        /// <summary>
        ///     Distance to have chance to get Far Point
        /// </summary>
        public float FarDistance { get; private set; }

        /// <summary>
        ///     Distance to have chance to get Close Point
        /// </summary>
        public float CloseDistance { get; private set; }

        /// <summary>
        ///     Timeperdistance max of time and min of time
        /// </summary>
        public float TimePerDistance_Max { get; private set; }

        /// <summary>
        /// Lower and upper bounds for the time-per-distance multiplier, which drops by
        /// TimePerDistance_OneLevelDecrease for each point scored.
        /// </summary>
        public float TimePerDistance_Min { get; private set; }
        public float TimePerDistance_OneLevelDecrease { get; private set; }
        public int CoinsBonusPerOnePoint { get; private set; }
        public int CoinsBonusPerNewHighScoreDiff { get; private set; }
        public int FP_ADS_FREQUENCY { get; private set; }

        /// <summary>
        /// When true, the base time per point shrinks with distance instead of being added in full.
        /// </summary>
        public bool ManimpulateBaseAdditionalTime { get; private set; }

        /// <summary>
        /// Seconds added to the deadline when the player finishes watching a continue video.
        /// </summary>
        public float VideoAdBonusTime { get; private set; }

        #endregion

        /// <summary>
        /// True only when a crash-variant video ad is available and the continue menu can be found.
        /// </summary>
        private bool CanShowVideoAdOutOfTime()
        {
            if (!VideoAdRequest.IsVideoAdAvailable(VideoAdRequest.VideoAdVariant.CRASH) ||
                MenuManager.Instance.GetMenu(continueVideoAdMenu) == null)
                return false;
            return true;
        }

        /// <summary>
        /// Setting the count runs OnAchievedPatrolPointsCountChange, so listeners, the success
        /// sound and high-score tracking all follow each write.
        /// </summary>
        public int AchievedPatrolPoints
        {
            get => achievedPatrolPoints;
            set
            {
                achievedPatrolPoints = value;
                OnAchievedPatrolPointsCountChange(value);
            }
        }

        public event Action<int> AchievedPatrolPointsCountChange;

        public event Action FireFightingStarts;

        public event Action<FirePatrolPoint> SetFirePatrolPoint;

        /// <summary>
        /// Listeners are told first, then the sound plays for any count above zero, then the best
        /// is raised; a reset to 0 notifies listeners silently and cannot set a record.
        /// </summary>
        public void OnAchievedPatrolPointsCountChange(int cnt)
        {
            if (AchievedPatrolPointsCountChange != null)
            {
                AchievedPatrolPointsCountChange(cnt);
            }

            if (cnt > 0)
                AudioManager.Instance.Play(Sound.Success);

            if (cnt > achievedPatrolPointsBest)
            {
                isHighScore = true;
                highScoreDiff++;
                achievedPatrolPointsBest = cnt;
            }
        }

        public void OnFireFightingStarts()
        {
            if (FireFightingStarts != null)
            {
                FireFightingStarts();
            }
        }

        public void OnSetFirePatrolPoint(FirePatrolPoint point)
        {
            if (SetFirePatrolPoint != null)
            {
                SetFirePatrolPoint(point);
            }
        }

        #region Instance

        /// <summary>
        ///     Gets the instance.
        /// </summary>
        public static FirePatrolSystem Instance
        {
            // Lazily looked up with FindObjectOfType and cached; stays null while no such
            // component exists in the scene.
            get
            {
                if (instance == null)
                    instance = FindObjectOfType(typeof(FirePatrolSystem)) as FirePatrolSystem;

                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Removes every handler added in Awake, plus ParkingStarted on the points, since
        /// EnableFirePatrolPoint subscribes it on each chosen target; manager instances are
        /// null-checked as they may already be gone.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (ParkingGame.Gameplay.GameManager.Instance != null)
            {
                ParkingGame.Gameplay.GameManager.Instance.GameStarted -= Instance_GameStarted;
                ParkingGame.Gameplay.GameManager.Instance.LevelLoaded -= Instance_LevelLoaded;
                ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded -= Instance_VehicleLoaded;
            }

            foreach (var item in firePatrolPoints)
            {
                if (item != null)
                    item.ParkingStarted -= Item_ParkingStarted;
            }

            if (MenuManager.Instance != null)
                MenuManager.Instance.MenuClosed -= MenuManager_Instance_MenuClosed;

            if (ParkingGame.Cameras.CameraSettingsManager.Instance != null)
                ParkingGame.Cameras.CameraSettingsManager.Instance.CameraPositionChanged -=
                    CameraSettingsManager_Instance_CameraPositionChanged;
        }

        /// <summary>
        /// Fixes mode, difficulty and vehicle type in GameSettings, then hooks events; UpdateConfig
        /// runs first so any handler, including the catch-up calls below, computes times from
        /// loaded parameters.
        /// </summary>
        protected override void Awake()
        {
            adsCnt = 0;

            base.Awake();
            // Required: SetTimeLeft and CalculateTargetTime use it without a null check.
            firePatrolStarsBar = (FirePatrolStarsBar) FindObjectOfType(typeof(FirePatrolStarsBar));
            UpdateConfig();

            GameSettings.Instance.levelSettings.GameMode = GameMode.Sandbox;
            GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Normal;
            GameSettings.Instance.levelSettings.VehicleType = VehicleType.Fire_truck_v2;

            ParkingGame.Gameplay.GameManager.Instance.GameStarted += Instance_GameStarted;
            ParkingGame.Gameplay.GameManager.Instance.LevelLoaded += Instance_LevelLoaded;
            ParkingGame.Gameplay.GameManager.Instance.VehicleLoaded += Instance_VehicleLoaded;

            CameraSettingsManager.Instance.CameraPositionChanged +=
                CameraSettingsManager_Instance_CameraPositionChanged;

            // Awake may run after the game manager has already loaded the level or vehicle; these
            // calls catch up on events that were missed, the vehicle first, because choosing a
            // target needs it.
            if (ParkingGame.Gameplay.GameManager.Instance.Vehicle != null)
                Instance_VehicleLoaded();

            // Catches up on a level that was already loaded, which selects the first target.
            if (ParkingGame.Gameplay.GameManager.Instance.IsLevelLoaded)
                Instance_LevelLoaded();

            MenuManager.Instance.MenuClosed += MenuManager_Instance_MenuClosed;
        }

        /// <summary>
        /// Shows the outside arrow only for the Outside camera and the cabin arrow only for the
        /// Cabin camera; any other type hides both.
        /// </summary>
        private void CameraSettingsManager_Instance_CameraPositionChanged(RelativeCameraPosition arg1, CameraType arg2)
        {
            cameraType = arg2;
            if (arrowTransform != null)
            {
                arrowTransform.gameObject.SetActive(cameraType == CameraType.Outside);
            }
            if (arrowTransformCabin != null)
            {
                arrowTransformCabin.gameObject.SetActive(cameraType == CameraType.Cabin);
            }
        }

        private void MenuManager_Instance_MenuClosed(MenuWindow obj)
        {
            // Closing the continue menu counts as refusal only while an offer is pending. This
            // also covers the close that ConditionFailedEvent triggers itself, which is then
            // ignored because videoHandling is already cleared.
            if (obj.name == continueVideoAdMenu)
            {
                if (videoHandling)
                    ConditionFailedEvent(null);
            }
        }

        private void Start()
        {
            achievedPatrolPointsBest = PlayerPrefs.GetInt(key_pref_achievedPatrolPointsBest, 0);
        }

        /// <summary>
        /// Keeps the TimeLeft field and the stars bar display in step.
        /// </summary>
        private void SetTimeLeft(float _val)
        {
            TimeLeft = _val;
            firePatrolStarsBar.SetTime(TimeLeft);
        }

        /// <summary>
        /// The countdown runs only when the run has not ended, the game is started and unpaused,
        /// time scale is about 1 and the truck is not parked; the arrow and extinction logic below
        /// runs regardless of these checks.
        /// </summary>
        private void Update()
        {
            if (!endGame && ParkingGame.Gameplay.GameManager.Instance.IsGameStarted && !ParkingGame.Gameplay.GameManager.Instance.IsPaused && Time.timeScale > 0.99f && !parkingStarted)
            {
                if (goToNextPoint == false)
                {
                    if (vehicle != null)
                    {
                        // After a fire fight, time calculations stay paused until the truck moves
                        // faster than 0.1; then they restart and the countdown resumes.
                        if (vehicle.Velocity > .1f)
                        {
                            ParkingGame.Gameplay.GameManager.Instance.pauseTimeCalculations = false;
                            goToNextPoint = true;
                        }
                    }
                }
                else
                {
                    // Remaining time is deadline minus current ElapsedTime_v2, e.g. deadline 130
                    // at 100 elapsed leaves 30.
                    SetTimeLeft(patrolPoint_MaxTime - ParkingGame.Gameplay.GameManager.Instance.ElapsedTime_v2);
                    if (TimeLeft <= 0 && !videoHandling)
                    {
                        // The video offer is made at most once per run: videoAttemptsThisRun is
                        // reset only on level load. It is also skipped when no
                        // ad or no continue menu is available.
                        if (videoAttemptsThisRun == 0 && CanShowVideoAdOutOfTime())
                        {
                            videoHandling = true;
                            // The level stays paused while the offer is open; the failure path
                            // unpauses at once, the success path after the countdown.
                            ParkingGame.Gameplay.GameManager.Instance.PauseLevel(true);
                            MenuManager.Instance.OpenMenu(continueVideoAdMenu, true);
                            watchVideoAdCondition.ConditionFullfilledEvent += ConditionFullfilledEvent;
                            watchVideoAdCondition.ConditionFailedEvent += ConditionFailedEvent;
                        }
                        else
                        {
                            EndPatrol();
                        }
                    }
                }
            }

            if (currentPatrolPoint != null && currentPatrolPoint.IsActive)
            {
                // The arrow hides while the truck is inside the target's parking zone.
                ArrowEnabled = !currentPatrolPoint.IsInParkingZone;

                if (parkingStarted)
                {
                    // Measured on ElapsedTime, not ElapsedTime_v2; e.g. started at 40, now 42.5,
                    // extinctionTime 5 gives progress 0.5.
                    timeSinceFireFightStarted =
                        ParkingGame.Gameplay.GameManager.Instance.ElapsedTime - fireFightStarted;
                    fireFightProgress = timeSinceFireFightStarted / extinctionTime;

                    if (fireFightProgress >= 1.0f)
                    {
                        // parkingStarted is cleared before the next target is chosen so that this
                        // branch finishes the point only once.
                        parkingStarted = false;
                        FinishCurrentExtinction();
                        // Pinned to 1 because the ratio can overshoot within one frame.
                        fireFightProgress = 1.0f;
                    }
                    else if (fireFightProgress > 0.6f)
                    {
                        // Particles go off past 60%, that is after 3 seconds with the default
                        // extinctionTime.
                        currentPatrolPoint.EnableParticles(false);
                    }
                }
                // Only yaw is kept, so the arrow turns about the vertical axis; Lerp with
                // deltaTime * 2 eases it toward the target and the cabin arrow copies the result.
                if (ArrowEnabled)
                {
                    relativePos = currentPatrolPoint.transform.position - arrowTransform.position;
                    lookRotation = Quaternion.LookRotation(relativePos);
                    yawAngles = lookRotation.eulerAngles;
                    yawAngles.z = 0.0f;
                    yawAngles.x = 0.0f;
                    arrowTransform.rotation = Quaternion.Lerp(arrowTransform.rotation, Quaternion.Euler(yawAngles),
                        Time.deltaTime * 2.0f);
                    arrowTransformCabin.rotation = arrowTransform.rotation;
                }
            }

            else
            {
                // With no active target the arrow is hidden.
                ArrowEnabled = false;
            }
        }

        /// <summary>
        /// Setting endGame stops the countdown in Update; the best is written to PlayerPrefs only
        /// on a new record.
        /// </summary>
        private void EndPatrol()
        {
            SetTimeLeft(0.0f);
            endGame = true;
            ResultsFirePatrol.Instance.SetResoults(AchievedPatrolPoints, achievedPatrolPointsBest, isHighScore,
                highScoreDiff);
            ParkingGame.Gameplay.GameManager.Instance.PlayEndGameAnimation(GameResult.Failed);

            if (isHighScore)
            {
                PlayerPrefs.SetInt(key_pref_achievedPatrolPointsBest, achievedPatrolPointsBest);
            }
        }

        /// <summary>
        /// Runs on refusal or failed video. videoHandling is cleared before CloseMenu so the
        /// MenuClosed handler ignores this close and EndPatrol runs only once here.
        /// </summary>
        private void ConditionFailedEvent(ButtonConditionAsync obj)
        {
            watchVideoAdCondition.ConditionFullfilledEvent -= ConditionFullfilledEvent;
            watchVideoAdCondition.ConditionFailedEvent -= ConditionFailedEvent;
            ParkingGame.Gameplay.GameManager.Instance.PauseLevel(false);
            videoHandling = false;
            MenuManager.Instance.CloseMenu(continueVideoAdMenu);
            EndPatrol();
        }
        /// <summary>
        /// Found in Instance_LevelLoaded among the continue menu's children, inactive ones
        /// included.
        /// </summary>
        WatchVideoAdCondition watchVideoAdCondition;

        /// <summary>
        /// Extends the deadline, e.g. deadline 130 at 131 elapsed gives -1, plus 20 gives 19
        /// seconds; the level remains paused until the message countdown finishes or is canceled.
        /// </summary>
        void ConditionFullfilledEvent(ButtonConditionAsync obj)
        {
            watchVideoAdCondition.ConditionFullfilledEvent -= ConditionFullfilledEvent;
            watchVideoAdCondition.ConditionFailedEvent -= ConditionFailedEvent;

            patrolPoint_MaxTime += VideoAdBonusTime;
            SetTimeLeft(patrolPoint_MaxTime - ParkingGame.Gameplay.GameManager.Instance.ElapsedTime_v2);

            if (TimeLeft > 15)
            {
                firePatrolStarsBar.WarningAnim = false;
            }

            videoAttemptsThisRun++;
            MessageManager.Instance.CountdownFinished += MessageManager_Instance_CountdownFinished;
            MessageManager.Instance.CountdownCanceled += MessageManager_Instance_CountdownFinished;
            
            videoHandling = false;
            MessageManager.Instance.PlayCountDown();
        }


        /// <summary>
        /// Handles both finish and cancel, removes itself from both, then unpauses the level.
        /// </summary>
        private void MessageManager_Instance_CountdownFinished()
        {
            MessageManager.Instance.CountdownFinished -= MessageManager_Instance_CountdownFinished;
            MessageManager.Instance.CountdownCanceled -= MessageManager_Instance_CountdownFinished;
            ParkingGame.Gameplay.GameManager.Instance.PauseLevel(false);
        }

        private int randomDistanceChange;
        /// <summary>
        /// Menu name used both to open the menu and to recognize its close in
        /// MenuManager_Instance_MenuClosed.
        /// </summary>
        string continueVideoAdMenu = "FirePatrolContinueVideoAdMenu";

        #region event handling

        /// <summary>
        /// Arrows are created only once, when none exist, and parented to the vehicle; the physics
        /// and steering values below are rewritten on every vehicle load, each only if its
        /// component is present.
        /// </summary>
        private void Instance_VehicleLoaded()
        {
            vehicle = ParkingGame.Gameplay.GameManager.Instance.Vehicle;

            // Create arrow
            if (arrowTransform == null)
            {
                arrowLookAt = Instantiate(arrowPrefab);
                arrowLookAtCabin = Instantiate(arrowPrefab);
                arrowTransform = arrowLookAt.transform;
                arrowTransformCabin = arrowLookAtCabin.transform;
                arrowTransform.parent = ParkingGame.Gameplay.GameManager.Instance.Vehicle.transform;
                arrowTransformCabin.parent = ParkingGame.Gameplay.GameManager.Instance.Vehicle.transform;
                arrowTransformCabin.localPosition = new Vector3(0, 1, 12);
                arrowLookAt.SetArrowOffset(ParkingGame.Gameplay.GameManager.Instance.VehicleSize.cabBounds.extents.z +
                                           1.3f);
                arrowTransform.localPosition =
                    new Vector3(0, ParkingGame.Gameplay.GameManager.Instance.VehicleSize.cabBounds.extents.y / 1.5f, -0.25f);
                // Sets initial visibility as for the outside camera.
                CameraSettingsManager_Instance_CameraPositionChanged(RelativeCameraPosition.Back, CameraType.Outside);
            }
            

            var rigidbody = vehicle.gameObject.GetComponent<Rigidbody>();
            if (rigidbody != null)
            {
                rigidbody.drag = 0.04f;
                rigidbody.angularDrag = 0.04f;
            }

            //fire_truck
            var drivetrain = vehicle.gameObject.GetComponent<Drivetrain>();

            if (drivetrain != null)
            {
                drivetrain.maxPower = 550;
                drivetrain.maxPowerRPM = 6000;
                drivetrain.maxTorque = 980;
                drivetrain.finalDriveRatio = 15;
                drivetrain.shiftUpRPM = 5800;
            }

            var _axles = vehicle.gameObject.GetComponent<Axles>();

            if (_axles != null)
            {
                _axles.frontAxle.brakeFrictionTorque = 4600f;
                _axles.frontAxle.sidewaysGripFactor = 1.3f;

                _axles.rearAxle.brakeFrictionTorque = 5000f;
                _axles.rearAxle.sidewaysGripFactor = 1.2f;
            }

            var touchScreenCarController = vehicle.gameObject.GetComponent<TouchScreenCarController>();

            if (touchScreenCarController != null)
            {
                touchScreenCarController.steerTime = 0.7f;
                touchScreenCarController.steerReleaseTime = 0.5f;
            }
        }

        /// <summary>
        /// A game start resumes the countdown without waiting for the truck to move.
        /// </summary>
        private void Instance_GameStarted()
        {
            goToNextPoint = true;
        }
        /// <summary>
        /// Set by EndPatrol and cleared at the end of Instance_LevelLoaded, after the first target
        /// is set.
        /// </summary>
        bool endGame;
        /// <summary>
        /// Resets per-run state, unhooks handlers from the previous points, rescans the scene and
        /// picks the first target; the continue menu must exist, as its lookup result is used
        /// without a check.
        /// </summary>
        private void Instance_LevelLoaded()
        {
            watchVideoAdCondition = (WatchVideoAdCondition)MenuManager.Instance.GetMenu(continueVideoAdMenu).gameObject.GetComponentInChildren(typeof(WatchVideoAdCondition), true);
            videoAttemptsThisRun = 0;
            isHighScore = false;
            highScoreDiff = 0;
            AchievedPatrolPoints = 0;
            ArrowEnabled = false;
            if (firePatrolPoints != null)
            {
                foreach (FirePatrolPoint item in firePatrolPoints)
                {
                    if (item != null)
                        item.ParkingStarted -= Item_ParkingStarted;
                }
            }

            visitedPoints = new List<FirePatrolPoint>();
            firePatrolPoints = new List<FirePatrolPoint>();
            firePatrolPoints.AddRange(FindObjectsOfType<FirePatrolPoint>());
            timeSinceFireFightStarted = 0;
            SetTimeLeft(0);
            // At level load the game is usually not started yet, so no time carries over from the
            // previous target.
            SetRandomPatrolTarget();
            endGame = false;
        }

        /// <summary>
        /// The default band is (MinSearchDistance, MaxSearchDistance). After more than two points,
        /// a far roll sets the band to (FarDistance - 50, FarDistance); otherwise a close roll sets
        /// (CloseDistance, CloseDistance + 30). With defaults, 20% of picks use (350, 400) and 16%
        /// use (50, 80).
        /// </summary>
        private void SetRandomPatrolTarget()
        {
            Vector3 vehiclePos = ParkingGame.Gameplay.GameManager.Instance.Vehicle.transform.position;
            List<FirePatrolPoint> potentialPoints = new List<FirePatrolPoint>();
            float maxDistanceToParkingSpot = MaxSearchDistance;
            float minDistanceToParkingSpot = MinSearchDistance;
            if (AchievedPatrolPoints > 2)
            {
                // The int overload of Random.Range returns 0 to 99, so a chance of 0.20 passes for
                // 20 of 100 values.
                if (Random.Range(0, 100) < ChanceToLoadFarPoint * 100)
                {
                    Debug.Log(">>> !!!! chanceToLoad   >Far<   Point");
                    maxDistanceToParkingSpot = FarDistance;
                    minDistanceToParkingSpot = maxDistanceToParkingSpot - 50;
                }
                else if (Random.Range(0, 100) < ChanceToLoadClosePoint * 100)
                {
                    Debug.Log(">>> !!!! chanceToLoad  >Close<   Point");
                    maxDistanceToParkingSpot = CloseDistance + 30;
                    minDistanceToParkingSpot = CloseDistance;
                }
            }

            bool isListCreated = false;
            // An empty band is widened and searched again: each retry adds 50 to the maximum and
            // takes 5 from the minimum, e.g. (350, 400) becomes (345, 450).
            while (isListCreated == false)
            {
                isListCreated = CreateListOfPotentialPoints(out potentialPoints, minDistanceToParkingSpot,
                    maxDistanceToParkingSpot,
                    vehiclePos);
                maxDistanceToParkingSpot += 50;
                minDistanceToParkingSpot -= 5;
            }

            if (potentialPoints.Count == 0)
                Debug.LogError(">>> Fire Patrol BUG !!!!!");
            else
            {
                // The target is chosen uniformly among the candidates.
                int index = Random.Range(0, potentialPoints.Count);
                EnableFirePatrolPoint(potentialPoints[index]);

            }
        }

        private bool CreateListOfPotentialPoints(out List<FirePatrolPoint> potentialPoints,
            float minDistanceToFirePoint, float maxDistanceToFirePoint, Vector3 vehiclePos)
        {
            potentialPoints = new List<FirePatrolPoint>();

            foreach (FirePatrolPoint item in firePatrolPoints)
            {
                float distance = Vector3.Distance(vehiclePos, item.parkingSpot.transform.position);
                if (distance > minDistanceToFirePoint )
                {
                    if (distance < maxDistanceToFirePoint)
                        potentialPoints.Add(item);
                }
            }

            if (potentialPoints.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        ///     Enable the fire patrol point and starts the effects
        /// </summary>
        /// <param name="patrolPoint"></param>
        private void EnableFirePatrolPoint(FirePatrolPoint patrolPoint  )
        {
            float prevPointAddTime = 0.0f;
            float nextPointAddTime = patrolPoint.additionalTime;
            
            if (currentPatrolPoint != null && ParkingGame.Gameplay.GameManager.Instance.IsGameStarted)
            {
                prevPointAddTime = currentPatrolPoint.additionalTime;
            }

            currentPatrolPoint = patrolPoint;
            currentPatrolPoint.IsActive = true;

            patrolPoint.ParkingStarted += Item_ParkingStarted;
            Vector3 vehiclePos = vehicle.transform.position;
            Vector3 patrolPos = patrolPoint.parkingSpot.transform.position;
            float distanceToParkingSpot = 0;
            switch (DistanceCalculationsType)
            {
                case 0:
                    distanceToParkingSpot = Mathf.Abs(vehiclePos.x - patrolPos.x) +
                                            Mathf.Abs(vehiclePos.z - patrolPos.z);
                    break;
                case 1:
                    distanceToParkingSpot =  Vector3.Distance(vehiclePos, patrolPos);
                    break;
                default:
                    distanceToParkingSpot = Mathf.Abs(vehiclePos.x - patrolPos.x) +
                                            Mathf.Abs(vehiclePos.z - patrolPos.z);
                    break;
            }

            // Multiplier drops per point and is clamped; with defaults 10 points give 1.5 - 0.14 =
            // 1.36, and from 29 points it stays at 1.1.
            float timePerDistanceMultiplier =  Mathf.Clamp(TimePerDistance_Max - AchievedPatrolPoints*TimePerDistance_OneLevelDecrease ,TimePerDistance_Min,TimePerDistance_Max);
            Debug.Log(">>> !!! timePerDistanceMultiplier: " + timePerDistanceMultiplier);
            // E.g. distance 200 with multiplier 1.36 gives 27.2 seconds.
            patrolPoint_Time = (distanceToParkingSpot * timePerDistanceMultiplier) * 0.1f;

            if (ManimpulateBaseAdditionalTime)
            {
                // Full base time up to distance 150, shrinking linearly to 0 at 650; e.g. base 15
                // at distance 400 gives 15 - 250 / 500 * 15 = 7.5.
                float additionalTime = Mathf.Clamp(BaseAdditionalTime - Mathf.Clamp(distanceToParkingSpot - 150, 0, 500) / 500 * BaseAdditionalTime, 0f, BaseAdditionalTime);
                patrolPoint_Time += additionalTime;
                Debug.Log(">>> additionalTime: "+ additionalTime);
            }
            else
            {
                patrolPoint_Time += BaseAdditionalTime; //15
            }

            // Start bonus tapers linearly with points scored: with defaults 30 and 5, 0 points
            // give 30, 2 give 18 and 5 give 0.
            if (AchievedPatrolPoints <= NumOfPointsWithBonus)
            {
                patrolPoint_Time += Mathf.Clamp(StartBonusTime - StartBonusTime/NumOfPointsWithBonus*AchievedPatrolPoints, 0, StartBonusTime); //30
            }

            patrolPoint_Time += prevPointAddTime;
            patrolPoint_Time += nextPointAddTime;

            // Rounded to whole seconds; e.g. 27.2 + 7.5 + 18 = 52.7 becomes 53 when both
            // additional times are 0.
            patrolPoint_Time = Mathf.Round(patrolPoint_Time);
            
            Debug.Log(">>> prevPointAddTime: " + prevPointAddTime +"   >>> nextPointAddTime: "+ nextPointAddTime);
            Debug.Log(">>> Distance to patrolPoint is " + distanceToParkingSpot);
            Debug.Log(">>> patrolPoint_Time " + patrolPoint_Time);

            CalculateTargetTime();
            OnSetFirePatrolPoint(patrolPoint);
        }


        /// <summary>
        /// The deadline is measured from the current ElapsedTime_v2, the same clock Update counts
        /// against; the timer animation then plays forward and back.
        /// </summary>
        private void CalculateTargetTime()
        {
            patrolPoint_MaxTime = ParkingGame.Gameplay.GameManager.Instance.ElapsedTime_v2 + patrolPoint_Time;

            firePatrolStarsBar.timeAnim.AnimationFinished += TimeAnim_ForwardFinished;
            firePatrolStarsBar.timeAnim.Play();
        }

        /// <summary>
        /// Each handler unsubscribes itself so it fires once per play; at the forward end the full
        /// budget is shown before the reverse starts.
        /// </summary>
        private void TimeAnim_ForwardFinished(GameObjectAnimation obj)
        {
            firePatrolStarsBar.timeAnim.AnimationFinished -= TimeAnim_ForwardFinished;
            SetTimeLeft(patrolPoint_Time);
            firePatrolStarsBar.timeAnim.AnimationFinished += TimeAnim_ReverseFinished;
            firePatrolStarsBar.timeAnim.PlayReverse();
        }

        private void TimeAnim_ReverseFinished(GameObjectAnimation obj)
        {
            firePatrolStarsBar.timeAnim.AnimationFinished -= TimeAnim_ReverseFinished;
        }

        /// <summary>
        ///     Starts fire fighting at the patrol point.
        /// </summary>
        private void Item_ParkingStarted(FirePatrolPoint patrolPoint)
        {
            ParkingGame.Gameplay.GameManager.Instance.pauseTimeCalculations = true;
            fireFightStarted = ParkingGame.Gameplay.GameManager.Instance.ElapsedTime;
            patrolPoint.ParkingStarted -= Item_ParkingStarted;
            fireFightProgress = 0;
            parkingStarted = true;
            goToNextPoint = false;
            OnFireFightingStarts();
        }

        /// <summary>
        /// The count is raised first, with its sound and high-score effects, so the next target's
        /// budget uses the new count.
        /// </summary>
        private void FinishCurrentExtinction()
        {
            AchievedPatrolPoints++;
            visitedPoints.Add(currentPatrolPoint);
            currentPatrolPoint.FinishParking();
            SetRandomPatrolTarget();
        }

        #endregion

        /// <summary>
        /// Reads every tuning value from remote parameters; the second argument of each call is its
        /// fallback.
        /// </summary>
        private void UpdateConfig()
        {
            DistanceCalculationsType =
                PluginManagerUtil.GetRemoteParameterInt(key_XML_DistanceCalculationsType, 0);
            
            BaseAdditionalTime = PluginManagerUtil.GetRemoteParameterFloat(key_XML_BaseAdditionalTime, 15f);
            StartBonusTime = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Start_Bonus_Time, 30f);
            NumOfPointsWithBonus = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Num_Of_Points_With_Bonus, 5f);
            MinSearchDistance = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Min_Search_Distance, 100f);
            MaxSearchDistance = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Max_Search_Distance, 250f);
            ChanceToLoadFarPoint = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Chance_To_Load_Far_Point, 0.20f);
            ChanceToLoadClosePoint =
                PluginManagerUtil.GetRemoteParameterFloat(key_XML_Chance_To_Load_Close_Point, 0.20f);
            FarDistance = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Far_Distance, 400f);
            CloseDistance = PluginManagerUtil.GetRemoteParameterFloat(key_XML_Close_Distance, 50f);
            TimePerDistance_Max = PluginManagerUtil.GetRemoteParameterFloat(key_XML_TimePerDistance_Max, 1.5f);
            TimePerDistance_Min = PluginManagerUtil.GetRemoteParameterFloat(key_XML_TimePerDistance_Min, 1.1f);
            TimePerDistance_OneLevelDecrease =
                PluginManagerUtil.GetRemoteParameterFloat(key_XML_TimePerDistance_OneLevelDecrease, 0.014f);
            CoinsBonusPerOnePoint = PluginManagerUtil.GetRemoteParameterInt(key_XML_CoinsBonusPerOnePoint, 20);
            CoinsBonusPerNewHighScoreDiff = PluginManagerUtil.GetRemoteParameterInt(key_XML_CoinsBonusPerNewHighScoreDiff, 100);
            FP_ADS_FREQUENCY = PluginManagerUtil.GetRemoteParameterInt(key_XML_FP_ADS_FREQUENCY, 2);
            ManimpulateBaseAdditionalTime = PluginManagerUtil.GetRemoteParamBool(key_XML_ManimpulateBaseAdditionalTime, true);
            VideoAdBonusTime = PluginManagerUtil.GetRemoteParameterFloat(key_XML_VideoAdBonusTime, 20f);
        }

        #region DetachedField Functions

        /// <summary>
        /// Returns the fire-fight flags to their idle state, with the countdown enabled; called
        /// from ResetObjectState.
        /// </summary>
        private void Reset()
        {
            fireFightProgress = 0;
            parkingStarted = false;
            goToNextPoint = true;
        }

        #endregion

        #region ILevelElement Members

        protected override void ElementParametersSaving()
        {
            base.ElementParametersSaving();
        }

        protected override void ElementParametersLoaded()
        {
            base.ElementParametersLoaded();
        }

        /// <summary>
        /// After the base reset, the fire-fight flags are cleared through Reset.
        /// </summary>
        public override void ResetObjectState()
        {
            base.ResetObjectState();
            
            Reset();
        }

        /// <summary>
        /// The getter latches false once no outside arrow exists; the setter changes state only
        /// when that arrow exists and switches only the outside arrow, leaving the cabin arrow to
        /// the camera handler.
        /// </summary>
        private bool ArrowEnabled
        {
            get
            {
                if (_arrowEnabled)
                {
                    _arrowEnabled = arrowTransform != null;
                }

                return _arrowEnabled;
            }

            set
            {
                if (_arrowEnabled != value)
                {
                    if (arrowTransform != null)
                    {
                        _arrowEnabled = value;
                        arrowTransform.gameObject.SetActive(value);
                    }
                }
            }
        }

        #endregion
    }
}
