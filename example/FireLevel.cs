/*
 * The host's part of the fire-patrol level: what Unity's scene, prefab and level files would hold,
 * built in code with blank objects (no art), and the player's hands that drive the fire truck.
 */
using ParkingGame.Cameras;
using ParkingGame.CustomAddons;
using ParkingGame.FirePatrol;
using ParkingGame.Gameplay;
using UnityEngine;

/// <summary>
/// Builds the fire-patrol level in code and lets the example play it. Register hands the host a
/// truck prefab, a level prefab holding one fire point per entry of FirePoints, and a builder for
/// the game scene's managers, HUD and patrol system. Load then picks that level and truck in the
/// level settings, loads the game scene, steps one frame and caches the truck's collider.
/// PutOutCurrentFire and DriveTo use that collider and advance the game with Host.Step in loops, so
/// Register must run first, then Load, then these.
/// </summary>
public static class FireLevel
{
	// Fire spots of the level; each stands 100 to 250 m from the start, the default search band.
	public static readonly Vector3[] FirePoints = { new Vector3(0, 0, 150), new Vector3(160, 0, 0), new Vector3(-120, 0, -130) };

	/// <summary>
	/// Null until Load has run; PutOutCurrentFire passes it as the other collider of the simulated
	/// trigger enter and exit.
	/// </summary>
	public static Collider TruckCollider { get; private set; }

	/* Registers the fire truck prefab, the level FireLevel_1 with its fire points and the game scene's builder,
	 * as the asset and scene files would. */
	public static void Register()
	{
		// The key is "Vehicles/" plus the enum name, which is the VehicleType that Load puts in
		// the level settings.
		Host.RegisterResource("Vehicles/" + VehicleType.Fire_truck_v2, FireTruck());
		GameObject level = Host.MakePrefab(new GameObject("FireLevel_1"));
		// The children are named FirePoint0, FirePoint1 and FirePoint2, after their index in
		// FirePoints.
		for (int i = 0; i < FirePoints.Length; i++)
		{
			FirePoint(level, "FirePoint" + i, FirePoints[i]);
		}
		Host.RegisterResource("Levels/FireLevel_1", level);
		// Load's LoadLevel call opens this scene name, so BuildScene is what fills the loaded
		// scene.
		Host.RegisterScene(UnitySceneManager.GameSceneName, BuildScene);
	}

	static GameObject FireTruck()
	{
		GameObject root = Host.MakePrefab(new GameObject("Fire_truck_v2"));
		GameObject cab = Child(root, "Cab");
		cab.layer = LayerMask.NameToLayer("Vehicle");
		cab.transform.localScale = new Vector3(2.5f, 3f, 9f);
		cab.AddComponent<Vehicle>();
		cab.AddComponent<TouchScreenCarController>();
		cab.AddComponent<Rigidbody>();
		cab.AddComponent<Drivetrain>();
		cab.AddComponent<Axles>();
		cab.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		cab.AddComponent<BoxCollider>();
		WaterCannonController cannon = cab.AddComponent<WaterCannonController>();
		// The cannon is a child of the cab, and the water particle system is a child of the
		// cannon.
		cannon.cannon = Child(cab, "Cannon").transform;
		cannon.water = Child(cannon.cannon.gameObject, "Water").AddComponent<ParticleSystem>();
		// The anchor point is a child of the root, a sibling of the cab, so it is not under the
		// cab's scale.
		Child(root, "AnchorPoint").AddComponent<AnchorPoint>();
		return root;
	}

	static void BuildScene()
	{
		GameObject game = new GameObject("GameManager");
		game.AddComponent<GameManager>();
		game.AddComponent<GameStateRecorder>();
		game.AddComponent<PlayerInput>();
		CarCameras carCameras = Child(game, "CarCamera").AddComponent<CarCameras>();
		// The Camera sits on the same child object as CarCameras.
		carCameras.camera = carCameras.gameObject.AddComponent<Camera>();
		game.AddComponent<CameraSettingsManager>().carCamera = carCameras;

		GameObject menus = new GameObject("Menus");
		menus.AddComponent<MenuManager>();
		GameObject continueMenu = Child(menus, "FirePatrolContinueVideoAdMenu");
		continueMenu.AddComponent<MenuWindow>().windowType = MenuWindowType.PopupWindow;
		GameObject watchVideo = Child(continueMenu, "WatchVideo");
		watchVideo.AddComponent<Button>();
		watchVideo.AddComponent<WatchVideoAdCondition>();
		// The continue menu is built with its button and then deactivated, so it starts hidden.
		continueMenu.SetActive(false);

		GameObject hud = new GameObject("HUD");
		// Makes one one-second clip per Sound value, named after it and in Enum.GetValues order,
		// because AudioManager.Play looks a clip up by (int)sound.
		hud.AddComponent<AudioManager>().clips = System.Array.ConvertAll((Sound[])System.Enum.GetValues(typeof(Sound)), s => new AudioClip(s.ToString(), 1f));
		hud.AddComponent<MessageDisplayManager>().messageText = Text(hud, "Message");
		hud.AddComponent<MessageManager>().countdownText = Text(hud, "Countdown");
		ResultsFirePatrol results = hud.AddComponent<ResultsFirePatrol>();
		results.achievedPoints = Text(hud, "Points");
		results.bestPoints = Text(hud, "Best");
		results.highScoreDiff = Text(hud, "HighScoreDiff");
		results.newRecord = Child(hud, "NewRecord");
		FirePatrolStarsBar bar = hud.AddComponent<FirePatrolStarsBar>();
		bar.elapsedTime = Text(hud, "Time");
		bar.notifiactionText = Text(hud, "Notification");
		bar.achievedPatrolPoints = Text(hud, "Score");
		bar.progressCircle = Child(hud, "ProgressCircle");
		bar.fireProgressImage = bar.progressCircle.AddComponent<UnityEngine.UI.Image>();
		bar.firePatrolPopup = Child(hud, "FirePatrolPopup");
		bar.firePatrolPopupObserver = bar.firePatrolPopup.AddComponent<ObserverCollider>();
		bar.progressCircleAnim = Child(hud, "ProgressCircleAnim").AddComponent<GameObjectAnimation>();
		bar.warningAnim = Child(hud, "WarningAnim").AddComponent<GameObjectAnimation>();
		bar.scoreAnim = Child(hud, "ScoreAnim").AddComponent<GameObjectAnimation>();
		bar.timeAnim = Child(hud, "TimeAnim").AddComponent<GameObjectAnimation>();
		bar.notificationAnim = Child(hud, "NotificationAnim").AddComponent<GameObjectAnimation>();

		GameObject patrol = new GameObject("FirePatrolSystem");
		// A new arrow prefab is made each time the scene is built.
		patrol.AddComponent<FirePatrolSystem>().arrowPrefab = Arrow();
	}

	static ArrowLookAt Arrow()
	{
		GameObject root = Host.MakePrefab(new GameObject("Arrow"));
		ArrowLookAt arrow = root.AddComponent<ArrowLookAt>();
		GameObject model = Child(root, "ArrowModel");
		MeshRenderer renderer = model.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material();
		// These names must match fields of ArrowLookAt, since the values are set by name through
		// the host.
		Host.SetField(arrow, "arrow", model.transform);
		Host.SetField(arrow, "arrowMat", renderer);
		Host.SetField(arrow, "day", Color.red);
		Host.SetField(arrow, "night", Color.yellow);
		return arrow;
	}

	public static FirePatrolPoint FirePoint(GameObject level, string name, Vector3 position)
	{
		GameObject go = Child(level, name);
		go.transform.position = position;
		FirePatrolPoint point = go.AddComponent<FirePatrolPoint>();
		point.additionalTime = 5f;
		point.fireParticles = Child(go, "Fire").transform;
		point.fireParticles.gameObject.AddComponent<ParticleSystem>();
		point.parkingSpot = Child(go, "ParkingSpot").transform;
		point.cameraTrans = Child(go, "Camera").transform;
		point.waterHit = Child(go, "WaterHit").transform;
		// Only the fire particles are listed as fire-and-smoke elements.
		point.fireAndSmokeElements = new GameObject[] { point.fireParticles.gameObject };
		GameObject model = Child(point.parkingSpot.gameObject, "ParkingSpotModel");
		model.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		GameObject zone = Child(point.parkingSpot.gameObject, "Zone");
		// PutOutCurrentFire finds this trigger with GetComponentInChildren, starting from the
		// parking spot.
		FirePatrolPointTrigger trigger = zone.AddComponent<FirePatrolPointTrigger>();
		trigger.collider = zone.AddComponent<BoxCollider>();
		trigger.collider.isTrigger = true;
		Host.SetField(point, "parkingSpotModel", model);
		Host.SetField(point, "pointAnimationSpeed", 0.5f);
		Host.SetField(point, "firePatrolPointTrigger", trigger);
		return point;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps the child's local values, so it starts at its parent's origin with
		// no offset.
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static exSpriteFont Text(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<exSpriteFont>();
	}

	/* The player's hands: drives the truck in a straight line at 15 m/s, frame by frame, to the target. */
	public static void DriveTo(Vector3 target)
	{
		// Takes the root so that the whole prefab moves: the cab holding the Vehicle and its
		// sibling anchor point.
		Transform truck = GameManager.Instance.Vehicle.transform.root;
		// Flattens the target to the truck's height, so the drive stays level.
		target.y = truck.position.y;
		while (truck.position != target)
		{
			// MoveTowards returns the target itself once it is within one step, which lets the
			// equality test end the loop. With a deltaTime of 0.02, each step covers 0.3 m, so 150
			// m takes 500 steps.
			truck.position = Vector3.MoveTowards(truck.position, target, 15f * Time.deltaTime);
			Host.Step();
		}
	}

	/* Drives to the current fire, enters its zone and stands there until the fire is out. */
	public static void PutOutCurrentFire()
	{
		FirePatrolPoint point = FirePatrolSystem.Instance.currentPatrolPoint;
		FirePatrolPointTrigger zone = point.parkingSpot.GetComponentInChildren<FirePatrolPointTrigger>();
		DriveTo(point.parkingSpot.position);
		// Physics does not run here, so the host raises the trigger enter itself.
		Host.TriggerEnter(zone.collider, TruckCollider);
		// Steps frames until the point reports that the fire is out.
		while (point.IsActive)
		{
			Host.Step();
		}
		// Moves 10 m along +z past the spot before the host raises the trigger exit.
		DriveTo(point.parkingSpot.position + new Vector3(0, 0, 10));
		Host.TriggerExit(zone.collider, TruckCollider);
	}

	/* Loads the level as the menu does and plays its first frame, so the truck stands at the start. */
	public static void Load()
	{
		// These settings select the level and truck that Register made resources for, and they are
		// set before LoadLevel is called.
		Settings.GameSettings.Instance.levelSettings.LevelName = "FireLevel_1";
		Settings.GameSettings.Instance.levelSettings.GameMode = GameMode.Sandbox;
		Settings.GameSettings.Instance.levelSettings.GameDifficulty = GameDifficulty.Normal;
		Settings.GameSettings.Instance.levelSettings.VehicleType = VehicleType.Fire_truck_v2;
		ParkingGame.Utils.LevelLoader.LoadLevel(UnitySceneManager.GameSceneName);
		Host.Step();
		// The collider is read only after the step, because GameManager.Instance.Vehicle is read
		// after that frame has played.
		TruckCollider = GameManager.Instance.Vehicle.GetComponent<Collider>();
	}
}
