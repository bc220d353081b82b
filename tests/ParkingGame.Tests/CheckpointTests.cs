/*
 * Exercises the game's checkpoint kinds in scenes built entirely in code. Truck registers a truck
 * prefab and a waypoint visual as resources. Level registers the game scene with its managers and
 * the test's own elements, loads it, records every visited waypoint and drives the truck forward
 * until the game has started. Parking adds extendable checkpoints along the z axis, and Park puts
 * the truck on a spot and sends the trigger enter by hand. The fields v, visited and withTimers
 * carry state between these helpers within one test. Truck must therefore run before Level, and
 * withTimers must be set before Parking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ParkingGame.Cameras;
using ParkingGame.CustomAddons;
using ParkingGame.FirePatrol;
using ParkingGame.Gameplay;
using ParkingGame.Levels;
using ParkingGame.Scoring;
using ParkingGame.Utilities;
using ParkingGame.Waypoints;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CheckpointTests : GameTest
{
	/// <summary>
	/// The vehicle in play, set by Level; Drive and Park move its parent, so the cab and any
	/// trailer move together.
	/// </summary>
	Vehicle v;
	/// <summary>
	/// Filled by the WaypointVisited handler in visit order; a spot visited twice appears twice, as
	/// the rewind test expects.
	/// </summary>
	readonly List<Waypoint> visited = new List<Waypoint>();
	/// <summary>
	/// Read by Parking while it builds each spot; false leaves every spot's timerObj null.
	/// </summary>
	bool withTimers = true;

	/// <summary>
	/// SetParent with worldPositionStays false keeps the child at a zero local pose under its
	/// parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	/// <summary>
	/// Sets the level vehicle to CAT660 and registers the truck under "Vehicles/CAT660": the cab
	/// carries the Vehicle, a renderer and a collider on the Vehicle layer, and an optional trailer
	/// sits 8 units behind at z -8. Returns the prefab's cab so tests can add truck components
	/// before loading; they then read those components again from the vehicle in play.
	/// </summary>
	static GameObject Truck(bool trailer)
	{
		Settings.GameSettings.Instance.levelSettings.VehicleType = VehicleType.CAT660;
		GameObject root = Host.MakePrefab(new GameObject("Truck"));
		Host.RegisterResource("Vehicles/CAT660", root);
		GameObject cab = Child(root, "Cab");
		cab.layer = LayerMask.NameToLayer("Vehicle");
		cab.AddComponent<MeshRenderer>();
		cab.AddComponent<BoxCollider>();
		cab.AddComponent<Vehicle>();
		if (trailer)
		{
			Child(root, "Trailer").AddComponent<Trailer>().transform.localPosition = new Vector3(0, 0, -8);
		}
		GameObject visual = Host.MakePrefab(new GameObject("WaypointVisual"));
		Host.RegisterResource("Waypoints/WaypointVisual", visual);
		visual.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		visual.AddComponent<WaypointVisual>();
		return cab;
	}

	/* Builds the game scene with the managers and the level's elements, loads it and starts play. */
	void Level(Action build)
	{
		// The builder runs when the scene loads, so build() adds the level's elements into the
		// same scene as the managers.
		Host.RegisterScene(UnitySceneManager.GameSceneName, () =>
		{
			GameObject game = new GameObject("Game");
			game.AddComponent<GameManager>();
			game.AddComponent<GameStateRecorder>();
			game.AddComponent<WaypointManager>();
			CarCameras cc = Child(game, "CarCamera").AddComponent<CarCameras>();
			cc.camera = cc.gameObject.AddComponent<Camera>();
			game.AddComponent<CameraSettingsManager>().carCamera = cc;
			GameObject gui = Child(game, "GuiCamera");
			gui.tag = "MainCamera";
			gui.AddComponent<Camera>();
			GameObject counter = Child(game, "Counter");
			Child(counter, "Text").AddComponent<exSpriteFont>();
			counter.AddComponent<CheckPointCounter>();
			game.AddComponent<MessageDisplayManager>().messageText = Child(game, "Message").AddComponent<exSpriteFont>();
			build();
		});
		SceneManager.LoadScene(UnitySceneManager.GameSceneName);
		// Hooked up before the first step, so no visit can be missed.
		WaypointManager.Instance.WaypointVisited += (w, r) => visited.Add(w);
		Host.Step();
		// Read only after the first step.
		v = GameManager.Instance.Vehicle;
		// Two one-unit moves forward, after which the next line requires the game to count as
		// started.
		Drive(Vector3.forward, 2);
		Assert.True(GameManager.Instance.IsGameStarted);
	}

	/// <summary>
	/// Each move shifts the truck root by step and is followed by one host step; for example,
	/// Drive(Vector3.right, 30) moves the truck 30 units along x over 30 steps.
	/// </summary>
	void Drive(Vector3 step, int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			v.transform.parent.position += step;
			Host.Step();
		}
	}

	/// <summary>
	/// Places the truck root on the spot's centre and steps once so the new pose is in effect. Only
	/// then is the enter event sent by hand, with the cab's collider.
	/// </summary>
	void Park(Waypoint cp)
	{
		v.transform.parent.position = cp.transform.position;
		Host.Step();
		Host.TriggerEnter(cp.GetComponent<Collider>(), v.GetComponent<Collider>());
	}

	/// <summary>
	/// Builds the truck, the shared Pointer, Frame and Timer prefabs and a level with one spot per
	/// index, each at z = 20 * (index + 1); indices 0 and 3 give spots at z 20 and z 80. The list
	/// follows the order of indices, and each spot gets placement visuals, the countdown extension
	/// and both state recorders.
	/// </summary>
	List<ExtendableCheckpoint> Parking(bool trailer, params int[] indices)
	{
		Truck(trailer);
		GameObject pointer = Host.MakePrefab(new GameObject("Pointer"));
		GameObject frame = Host.MakePrefab(new GameObject("Frame"));
		frame.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		frame.AddComponent<FrameVisual>();
		GameObject timer = Host.MakePrefab(new GameObject("Timer"));
		Child(timer, "Label").AddComponent<exSpriteFont>();
		var cps = new List<ExtendableCheckpoint>();
		Level(() =>
		{
			foreach (int i in indices)
			{
				GameObject go = new GameObject("CP" + i);
				go.transform.position = new Vector3(0, 0, 20 * (i + 1));
				go.AddComponent<BoxCollider>().isTrigger = true;
				VehicleVisualPlacement vvp = go.AddComponent<VehicleVisualPlacement>();
				vvp.pointer = pointer;
				vvp.frame = frame.GetComponent<FrameVisual>();
				ExtendableCheckpoint cp = go.AddComponent<ExtendableCheckpoint>();
				cp.index = i;
				// Null when withTimers is off, which ASpotWithoutATimerObjectCanBeLeft relies on.
				cp.timerObj = withTimers ? timer : null;
				go.AddComponent<CheckpointCountdownExtension>();
				go.AddComponent<ICheckpointStateRecorder>();
				go.AddComponent<ExtendableCheckpointStateRecorder>();
				cps.Add(cp);
			}
			// Added after the spots; the finish tests expect EndGameAnimation once every spot is
			// visited.
			new GameObject("Finish").AddComponent<GameFinishMonitor>();
		});
		return cps;
	}

	/// <summary>
	/// Empty when no countdown is shown, as several tests check.
	/// </summary>
	static string Counter => CheckPointCounter.instance.GetText();

	/// <summary>
	/// Taken as the spot's pointer arrow; inactive children are searched too, so it is found while
	/// hidden.
	/// </summary>
	static GameObject Arrow(Waypoint cp) => cp.GetComponentInChildren<iTween>(true).gameObject;

	static Color Frame(Waypoint cp) => cp.GetComponentInChildren<FrameVisual>().Color;

	/// <summary>
	/// Single throws unless exactly one label targets this spot.
	/// </summary>
	static TranslatePosition Label(Waypoint cp) => UnityEngine.Object.FindObjectsOfType<TranslatePosition>().Single(t => t.worldTarget == cp.transform);

	[Fact]
	public void ParkingCountsDownThenVisitsAndShowsTheNextSpot()
	{
		// Spots 0 and 3 sit at z 20 and z 80; cps[1] is the spot with index 3.
		var cps = Parking(false, 0, 3);
		ExtendableCheckpoint first = cps[0];
		var parking = new List<ExtendableCheckpoint>();
		first.ParkingStarted += parking.Add;
		Host.Run(1f);
		// Only the active spot is green at alpha 0.75; the others stay white at 0.25 and show no
		// arrow.
		Assert.Equal(new Color(0, 1, 0, 0.75f), Frame(first));
		Assert.Equal(new Color(1, 1, 1, 0.25f), Frame(cps[1]));
		Assert.True(Arrow(first).activeInHierarchy);
		Assert.False(Arrow(cps[1]).activeInHierarchy);

		Park(first);
		Host.Step();
		Assert.Single(parking);
		TranslatePosition label = Label(first);
		Assert.Equal("STOP!", label.GetComponentInChildren<exSpriteFont>().text);
		// The label should appear 4 units above the spot: the world camera's viewport point of
		// that position must match the GUI camera's viewport point of the label to three decimals.
		Vector3 want = label.worldCam.WorldToViewportPoint(first.transform.position + Vector3.up * 4f);
		Vector3 got = label.guiCam.WorldToViewportPoint(label.transform.position);
		Assert.Equal(want.x, got.x, 3);
		Assert.Equal(want.y, got.y, 3);
		// 1 because the truck sits exactly on the spot's centre, unturned.
		Assert.Equal(1f, first.ParkingPrecision);
		Host.Run(0.5f);
		Assert.Equal("3", Counter);
		// 0.5 + 2.7 = 3.2 s after parking, the spot is visited and the next one becomes active.
		Host.Run(2.7f);
		Assert.Equal(new Waypoint[] { first }, visited);
		Assert.Same(cps[1], WaypointManager.Instance.ActiveWaypoint);
		// One more second later, the countdown text is cleared and the frame and arrow have moved
		// to the next spot.
		Host.Run(1f);
		Assert.Equal("", Counter);
		Assert.Equal(new Color(0, 1, 0, 0.75f), Frame(cps[1]));
		Assert.True(Arrow(cps[1]).activeInHierarchy);
		Assert.False(Arrow(first).activeInHierarchy);
	}

	[Fact]
	public void TheLastSpotFinishesTheLevelAndSavesItsScore()
	{
		// The score is stored under this level name and read back after the finish.
		Settings.GameSettings.Instance.levelSettings.LevelName = "Level_1";
		ExtendableCheckpoint cp = Parking(false, 0)[0];
		Park(cp);
		// A single spot: 3.5 s after parking the visit ends the level and the end animation
		// starts; 2 s later the result is Finished.
		Host.Run(3.5f);
		Assert.Equal(GameState.EndGameAnimation, GameManager.Instance.State);
		Host.Run(2f);
		Assert.Equal(GameResult.Finished, GameManager.Instance.Result);
		var level = Settings.GameSettings.Instance.levelSettings;
		Assert.Equal(LevelScoreData.ScoreState.COMPLETED, LevelScoreDataManager.Instance.LoadModeScores(level.GameMode, level.GameDifficulty, VehicleType.CAT660)[0].LevelState);
	}

	[Fact]
	public void RewindTakesTheTruckAndTrailerBackWhileTheGameTimeStands()
	{
		Parking(true, 0);
		Transform trailer = GameManager.Instance.Trailer.transform;
		// The first 30 one-unit steps to the right end at "there", the pose the rewind must return
		// to.
		Drive(Vector3.right, 30);
		Vector3 there = v.transform.parent.position;
		Host.Run(1f);
		// The trailer is turned and the truck driven on, so the rewind must undo both.
		trailer.localEulerAngles = new Vector3(0, 30, 0);
		Drive(Vector3.right, 30);
		GameStateRecorder.Instance.StartRewind();
		// During 1.5 s of rewind the game time stands at timeScale 0 while the truck goes back to
		// "there" and the trailer back to no rotation.
		Host.Run(1.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(there, v.transform.parent.position);
		Assert.Equal(Quaternion.identity, trailer.localRotation);
		GameManager.Instance.PauseLevel(true);
		// Stopping the rewind while paused must not restart time.
		GameStateRecorder.Instance.StopRewind();
		Assert.Equal(0f, Time.timeScale);
		GameManager.Instance.PauseLevel(false);
		// After unpausing, half a second of play leaves the truck where the rewind put it, since
		// nothing drives it.
		Host.Run(0.5f);
		Assert.Equal(there, v.transform.parent.position);
	}

	[Fact]
	public void RewindToBeforeTheVisitUnvisitsAndTheSpotCanBeParkedAgain()
	{
		ExtendableCheckpoint first = Parking(false, 0, 1)[0];
		var extension = first.GetComponent<CheckpointCountdownExtension>();
		Park(first);
		// Park plus 3.5 s completes the visit; the later rewind of 1.2 s goes back to before it.
		Host.Run(3.5f);
		Assert.Single(visited);
		GameStateRecorder.Instance.StartRewind();
		Host.Run(1.2f);
		// The spot is unvisited and active again, and its countdown extension is registered but
		// not running.
		Assert.False(first.IsVisited);
		Assert.Same(first, WaypointManager.Instance.ActiveWaypoint);
		Assert.True(extension.IsRegistered);
		Assert.False(extension.IsActive);
		GameStateRecorder.Instance.StopRewind();
		Host.Run(0.5f);
		// After the rewind stops, the countdown starts over: "3" at 0.5 s, and a second visit at
		// 3.2 s, so first appears twice.
		Assert.Equal("3", Counter);
		Host.Run(2.7f);
		Assert.Equal(new Waypoint[] { first, first }, visited);
	}

	[Fact]
	public void ASpotWithoutATimerObjectCanBeLeft()
	{
		withTimers = false;
		ExtendableCheckpoint cp = Parking(false, 0)[0];
		Park(cp);
		Host.Step();
		// Without a timer object the spot still reports the truck in its zone and clears it on
		// exit.
		Assert.True(cp.IsInFinishZone);
		Host.TriggerExit(cp.GetComponent<Collider>(), v.GetComponent<Collider>());
		Assert.False(cp.IsInFinishZone);
	}

	[Fact]
	public void MovingAwayBeforeGoCancelsTheCountdown()
	{
		ExtendableCheckpoint first = Parking(false, 0, 1)[0];
		var extension = first.GetComponent<CheckpointCountdownExtension>();
		Park(first);
		Host.Run(1f);
		Assert.True(extension.IsRegistered);
		// After 1 s of countdown, 30 steps of 0.1 units move the truck 3 units, which cancels the
		// countdown with no visit.
		Drive(Vector3.forward * 0.1f, 30);
		Assert.False(extension.IsRegistered);
		Assert.Equal("", Counter);
		Assert.Empty(visited);
	}

	[Fact]
	public void PrecisionScoresDistanceAngleAndTrailers()
	{
		ExtendableCheckpoint cp = Parking(true, 0)[0];
		Park(cp);
		// The cab is moved 3 along x and 4 along z from its root, 5 units from the spot's centre.
		v.transform.localPosition = new Vector3(3, 0, 4);
		Assert.Equal(0.5f, cp.CalculatePrecisionMultiplier(), 4); // trailer not scored: truck distance counted twice
		cp.calculateTrailer = true;
		Assert.Equal(0.75f, cp.CalculatePrecisionMultiplier(), 4); // trailer on its spot
		v.transform.localPosition = Vector3.zero;
		v.transform.localEulerAngles = new Vector3(0, 5, 0);
		cp.includeAngleInCalculation = true;
		Assert.Equal((1f + 0.8f) / 2f, cp.CalculatePrecisionMultiplier(), 4); // angles 5 + 0
		cp.calculateTrailer = false;
		Assert.Equal((1f + 0.55f) / 2f, cp.CalculatePrecisionMultiplier(), 4); // truck angle twice
		v.transform.localEulerAngles = new Vector3(0, 180, 0);
		Assert.Equal(0.5f, cp.CalculatePrecisionMultiplier(), 4);
		// After one step the label shows TURN AROUND! for the truck that now faces backwards.
		Host.Step();
		Assert.Equal("TURN AROUND!", Label(cp).GetComponentInChildren<exSpriteFont>().text);
	}

	[Fact]
	public void ValueChangeTrackerFindsTheValueInEffectAndForgetsTheFuture()
	{
		// GetValue returns the latest change at or before the given time, and the initial 7 before
		// the first change; at exactly 1f it already returns 1.
		var t = new ValueChangeTracker<int>(7);
		t.AddChange(1f, 1);
		t.AddChange(2f, 2);
		t.AddChange(3f, 3);
		Assert.Equal(new[] { 7, 1, 2, 3 }, new[] { 0.5f, 1f, 2.9f, 9f }.Select(t.GetValue));
		// Adding a change at 2.5 drops the later change at 3, so 9f now gives 5 rather than 3.
		t.AddChange(2.5f, 5);
		Assert.Equal(new[] { 2, 5 }, new[] { 2.4f, 9f }.Select(t.GetValue));
		// RemoveToTime keeps changes at or before the time: cutting at 2 drops only 2.5, cutting
		// at 1.5 drops 2, and cutting at 0 leaves the initial 7.
		t.RemoveToTime(2f);
		Assert.Equal(2, t.GetValue(9f));
		t.RemoveToTime(1.5f);
		Assert.Equal(1, t.GetValue(9f));
		t.RemoveToTime(0f);
		Assert.Equal(7, t.GetValue(9f));
	}

	/// <summary>
	/// A fire stop at z = 30 * (index + 1) that needs 2 s of parking; its private particles, water
	/// target and camera pose are set by reflection.
	/// </summary>
	static CheckpointWithFire Fire(int index)
	{
		GameObject go = new GameObject("Fire" + index);
		go.transform.position = new Vector3(0, 0, 30 * (index + 1));
		go.AddComponent<BoxCollider>().isTrigger = true;
		CheckpointWithFire cp = go.AddComponent<CheckpointWithFire>();
		cp.index = index;
		cp.checkpointTime = 2f;
		Host.SetField(cp, "particles", new[] { go.AddComponent<ParticleSystem>() });
		Host.SetField(cp, "waterHit", go.transform);
		GameObject cam = Child(go, "CamPose");
		cam.transform.localEulerAngles = new Vector3(20, 90, 0);
		Host.SetField(cp, "cameraTrans", cam.transform);
		return cp;
	}

	[Fact]
	public void FireStopSpraysWhileParkedGoesOutWhenVisitedSurvivesRewindsAndTheLastEndsTheLevel()
	{
		// The cannon is built on the prefab cab and read again from the vehicle in play at the
		// next step after loading.
		WaterCannonController cannon = Truck(false).AddComponent<WaterCannonController>();
		cannon.cannon = Child(cannon.gameObject, "Cannon").transform;
		cannon.water = cannon.cannon.gameObject.AddComponent<ParticleSystem>();
		var cps = new List<CheckpointWithFire>();
		Func<bool[]> burning = () => cps.Select(c => c.EnableFireParticles).ToArray();
		Level(() =>
		{
			cps.AddRange(new[] { Fire(0), Fire(1), Fire(2) });
			new GameObject("Finish").AddComponent<GameFinishMonitor>();
		});
		cannon = v.GetComponent<WaterCannonController>();
		// At the start the first two fires burn and the third does not.
		Assert.Equal(new[] { true, true, false }, burning());

		Park(cps[0]);
		Host.Run(0.1f);
		Assert.True(cannon.water.isPlaying);
		Assert.Equal("WAIT TO EXTINGUISH FIRE", MessageDisplayManager.Instance.messageText.text);
		// 0.1 + 2 s of parking is past the 2 s checkpointTime, so fire 0 is visited, the water
		// stops and the third fire lights.
		Host.Run(2f);
		Assert.Equal(new Waypoint[] { cps[0] }, visited);
		Assert.False(cannon.water.isPlaying);
		Assert.Equal(new[] { false, true, true }, burning());

		// A rewind after the visit leaves fire 0 out.
		GameStateRecorder.Instance.StartRewind();
		Host.Run(0.5f);
		GameStateRecorder.Instance.StopRewind();
		Assert.Equal(new[] { false, true, true }, burning());

		// The parked time stands while rewinding.
		Park(cps[1]);
		Host.Run(1.5f);
		GameStateRecorder.Instance.StartRewind();
		Host.Run(1.2f);
		GameStateRecorder.Instance.StopRewind();
		Assert.Equal(new Waypoint[] { cps[0] }, visited);
		Assert.Equal(new[] { false, true, true }, burning());
		// Fire 1 had 1.5 s before the rewind; one more second reaches its 2 s, so the parked time
		// was kept.
		Host.Run(1f);
		Assert.Equal(new[] { false, false, true }, burning());
		// Parking at the last fire for 2.5 s ends the level.
		Park(cps[2]);
		Host.Run(2.5f);
		Assert.Equal(GameState.EndGameAnimation, GameManager.Instance.State);
	}

	[Fact]
	public void ASingleFireStopBurnsEvenWhenNotNext()
	{
		Truck(false);
		CheckpointWithFire fire = null;
		Level(() =>
		{
			// A plain waypoint comes first, so the fire stop with index 2 is not next in line, yet
			// the test expects it to burn.
			new GameObject("Start").AddComponent<BoxCollider>().gameObject.AddComponent<Waypoint>();
			fire = Fire(2);
		});
		Assert.True(fire.EnableFireParticles);
	}

	[Fact]
	public void GarbageStopPicksUpOnceRearmsOnRewindUntilVisitedAndEndsTheLevel()
	{
		TrashController tc = Truck(false).AddComponent<TrashController>();
		tc.trash = Child(tc.gameObject, "Trash");
		tc.lift = tc.gameObject.AddComponent<Animation>();
		// A 2 s PickUp clip on the lift, which the stop plays on arrival.
		tc.lift.AddClip("PickUp", 2f);
		var cps = new List<CheckpointForGarbageTruck>();
		MakeSpriteTransparentWithGameRecorderState mst = null;
		Level(() =>
		{
			GameObject steer = new GameObject("Steering");
			Child(steer, "Btn").AddComponent<exSprite>();
			mst = steer.AddComponent<MakeSpriteTransparentWithGameRecorderState>();
			for (int i = 0; i < 2; i++)
			{
				GameObject go = new GameObject("Stop" + i);
				go.transform.position = new Vector3(0, 0, 30 * (i + 1));
				go.AddComponent<BoxCollider>().isTrigger = true;
				CheckpointForGarbageTruck cp = go.AddComponent<CheckpointForGarbageTruck>();
				cp.index = i;
				GameObject pose = Child(go, "Trash");
				pose.transform.localEulerAngles = new Vector3(20, 90, 0);
				// The same child serves as both the trash object and the camera pose, with a yaw
				// of 90 degrees.
				Host.SetField(cp, "trashTrans", pose);
				Host.SetField(cp, "cameraTrans", pose.transform);
				cps.Add(cp);
			}
		});
		tc = v.GetComponent<TrashController>();
		CameraSettingsManager cams = CameraSettingsManager.Instance;

		Park(cps[0]);
		Host.Run(0.2f);
		Assert.True(tc.lift.IsPlaying("PickUp"));
		Assert.True(mst.isTransparent);
		Assert.False(cps[0].EnableTrash);
		// Rewinding and stopping during the pickup shows the trash again, and the next step hides
		// it once more.
		GameStateRecorder.Instance.StartRewind();
		GameStateRecorder.Instance.StopRewind();
		Assert.True(cps[0].EnableTrash);
		Host.Step();
		Assert.False(cps[0].EnableTrash);
		Host.Run(1.2f);
		// 0.2 + 1.2 s after parking, the car camera has turned to the pose's 90 degree yaw.
		Assert.Equal(90f, cams.CarCamera.yawAngle, 1);
		// Two more seconds finish the pickup: the visit is counted, the steering sprite turns
		// opaque, the camera goes back behind the truck and the truck's trash is hidden.
		Host.Run(2f);
		Assert.Single(visited);
		Assert.False(mst.isTransparent);
		Assert.Equal(RelativeCameraPosition.Back, cams.CameraPosition);
		Assert.False(tc.trash.activeSelf);
		GameStateRecorder.Instance.StartRewind();
		GameStateRecorder.Instance.StopRewind();
		// After the visit a rewind no longer brings the trash back.
		Assert.False(cps[0].EnableTrash);

		// The truck leaves spot 0 by hand before it parks at spot 1, the last spot, which ends the
		// level.
		Host.TriggerExit(cps[0].GetComponent<Collider>(), v.GetComponent<Collider>());
		Park(cps[1]);
		Host.Run(3.5f);
		Assert.True(WaypointManager.Instance.VisitedAll);
		Assert.Equal(GameState.EndGameAnimation, GameManager.Instance.State);
	}

	/// <summary>
	/// Finds private and public instance fields, for the reflection in these tests.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	[Fact]
	public void SavedElementsLoadBackIntoOthers()
	{
		// Both copies of each element are built under this inactive object.
		GameObject level = new GameObject("Level");
		level.SetActive(false);
		// Values for the fields to be copied, keyed by field name; each kind below lists the ones
		// it carries.
		var values = new Dictionary<string, object> { { "invertCameraRotation", true }, { "calculateTrailer", true },
			{ "requiredPrecision", 0.9f }, { "textOffset", new Vector3(1, 2, 3) }, { "countdownSeconds", 5 }, { "additionalTime", 7f } };
		var kinds = new (Func<LevelElement> make, string[] fields)[]
		{
			(() => { var e = Child(level, "E").AddComponent<ExtendableCheckpoint>(); e.gameObject.AddComponent<CheckpointCountdownExtension>(); return e; },
				new[] { "calculateTrailer", "requiredPrecision", "textOffset", "countdownSeconds" }),
			(() => Element<CheckpointWithFire>(level, "fireParticles", "cameraTrans"), new[] { "invertCameraRotation" }),
			(() => Element<CheckpointForGarbageTruck>(level, "cameraTrans", "trashTrans"), new[] { "invertCameraRotation" }),
			(() => { var p = Element<FirePatrolPoint>(level, "fireParticles", "parkingSpot", "cameraTrans"); p.fireAndSmokeElements = new[] { Child(p.gameObject, "Smoke") }; return p; },
				new[] { "additionalTime" }),
			(() => Element<FireworksTrigger>(level, "rootAnim"), new string[0]),
		};
		foreach (var kind in kinds)
		{
			// a is the source and b the target; both are made by the same builder, so their child
			// lists line up by index.
			LevelElement a = kind.make(), b = kind.make();
			Transform[] ta = a.GetComponentsInChildren<Transform>(true), tb = b.GetComponentsInChildren<Transform>(true);
			// Index 0 is the element's own transform, which is skipped; child i gets position
			// (1,2,3)*i and angles (10,20,30)*i.
			for (int i = 1; i < ta.Length; i++)
			{
				ta[i].localPosition = new Vector3(1, 2, 3) * i;
				ta[i].localEulerAngles = a is FireworksTrigger ? Vector3.zero : new Vector3(10, 20, 30) * i; // fireworks keep only a position
			}
			(a as FirePatrolPoint)?.fireAndSmokeElements[0].SetActive(false);
			// Finds the first behaviour on the element that declares the field, so the countdown
			// extension's fields are found as well.
			Func<LevelElement, string, (FieldInfo, Component)> field = (e, name) =>
				e.GetComponents<MonoBehaviour>().Select(c => (c.GetType().GetField(name, Any), c)).First(x => x.Item1 != null);
			foreach (string name in kind.fields) { var (f, c) = field(a, name); f.SetValue(c, values[name]); }
			// The one copy step: everything asserted below must come through these saved
			// parameters.
			b.LoadElementParameters(a.SaveElementParameters());
			for (int i = 1; i < ta.Length; i++)
			{
				Assert.True(Vector3.Distance(ta[i].localPosition, tb[i].localPosition) < 1e-3f, a.GetType() + " " + ta[i].name);
				Assert.True(Quaternion.Angle(ta[i].localRotation, tb[i].localRotation) < 0.1f, a.GetType() + " " + ta[i].name);
				Assert.Equal(ta[i].gameObject.activeSelf, tb[i].gameObject.activeSelf);
			}
			foreach (string name in kind.fields) { var (f, c) = field(b, name); Assert.Equal(values[name], f.GetValue(c)); }
		}
	}

	/// <summary>
	/// Adds T on a child named after the type and, for each name, a new child assigned to the field
	/// of that name, either as a GameObject or as its Transform, depending on the field's declared
	/// type.
	/// </summary>
	static T Element<T>(GameObject level, params string[] transforms) where T : LevelElement
	{
		T e = Child(level, typeof(T).Name).AddComponent<T>();
		foreach (string name in transforms)
		{
			GameObject go = Child(e.gameObject, name);
			bool asObject = typeof(T).GetField(name, Any).FieldType == typeof(GameObject);
			Host.SetField(e, name, asObject ? (object)go : go.transform);
		}
		return e;
	}
}
