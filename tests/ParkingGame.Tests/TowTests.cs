/*
 * Tests the tow interaction by building a tow-truck prefab and a towable car in code, loading the
 * game scene through Host, and advancing simulated time frame by frame. Each test moves the cab
 * into the car's trigger, presses the tow button or calls DoAction, and runs for some seconds. It
 * then checks the TowObject state (Free, Busy, Hooked, Released), the object's parent and physics
 * flags, the emergency light, the button's visibility and whether player input is blocked. The
 * shared log records state changes and events in order, so tests can assert exact sequences.
 * Restarts through GameManager and rewinds through GameStateRecorder must leave the object and
 * input in a consistent state.
 */
using System.Collections.Generic;
using ParkingGame.Gameplay;
using Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TowTests : GameTest
{
	TowObject tow;
	Collider trigger;
	Button button;
	GameObject light;
	/// <summary>
	/// Gets "from&gt;to" for each TowStateChanged and "busy", "hooked" or "released" for the
	/// events; it is cleared after a full load so tests see only later entries.
	/// </summary>
	readonly List<string> log = new List<string>();

	/// <summary>
	/// SetParent with false keeps the local transform, so localPos ends up as the offset from the
	/// parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 localPos)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = localPos;
		return g;
	}

	/* A tow truck (cab with lights, optional trailer, AnchorPoint with a drop point) and a towable car
	 * 2 units behind the truck's anchor; the level is loaded unless load is false. */
	void Level(bool withTrailer, bool load = true)
	{
		// BlockTouches is static and AssertInput reads it, so it is reset here before every level.
		DragObserver.BlockTouches = false;
		GameSettings.Instance.levelSettings.GameMode = GameMode.Dubai;
		GameSettings.Instance.levelSettings.LevelName = "Level_2";
		GameSettings.Instance.levelSettings.VehicleType = VehicleType.Tow_Truck;

		// The cab's BoxCollider is the collider the tests pass to TriggerEnter and TriggerExit.
		GameObject root = Host.MakePrefab(new GameObject("TowTruck"));
		GameObject cab = Child(root, "Cab", Vector3.zero);
		cab.layer = LayerMask.NameToLayer("Vehicle");
		cab.AddComponent<Vehicle>();
		cab.AddComponent<TouchScreenCarController>();
		cab.AddComponent<BoxCollider>();
		// Trailer children nest as T0/Body/Surface; the first test expects a hooked object under
		// Trailer's child-of-child, Body. TrailerCollider starts disabled, and a restart is
		// expected to leave it disabled.
		if (withTrailer)
		{
			cab.AddComponent<TrailerController>();
			GameObject trailer = Child(root, "Trailer", new Vector3(0, 0, -4));
			trailer.AddComponent<Trailer>();
			Child(Child(Child(trailer, "T0", Vector3.zero), "Body", Vector3.zero), "Surface", new Vector3(0, 1, 0));
			Child(trailer, "TrailerCollider", Vector3.zero).AddComponent<BoxCollider>().enabled = false;
		}
		// The inactive Light child is the one tests read as the emergency light, on only while the
		// object is hooked.
		Child(Child(cab, "Lights", Vector3.zero).AddComponent<EmergencyLights>().gameObject, "Light", Vector3.zero).SetActive(false);
		// The Drop child is the anchor's first child; without a trailer, release is expected to
		// put the object at its world position.
		GameObject anchor = Child(root, "AnchorPoint", new Vector3(0, 1, -5));
		anchor.AddComponent<AnchorPoint>();
		anchor.AddComponent<Rigidbody>().isKinematic = true;
		Child(anchor, "Drop", new Vector3(3, 0, 0));
		Host.RegisterResource("Vehicles/Tow_Truck", root);

		// The builder runs when the scene loads, and it assigns tow, trigger and button; those
		// fields are only set after LoadScene below.
		Host.RegisterScene(UnitySceneManager.GameSceneName, () =>
		{
			new GameObject("GameManager").AddComponent<GameManager>();
			new GameObject("Recorder").AddComponent<GameStateRecorder>();
			new GameObject("PlayerInput").AddComponent<PlayerInput>();
			new GameObject("DragCam").AddComponent<Camera>().gameObject.AddComponent<DragObserver>();
			new GameObject("AnimationManager").AddComponent<AnimationManager>();
			SteeringOptionsManager steering = new GameObject("Steering").AddComponent<SteeringOptionsManager>();
			steering.steeringSetup = new GameObject("Setup");
			steering.steeringSetup.AddComponent<GearStick>();
			GameObject menus = new GameObject("Menus");
			menus.AddComponent<MenuManager>();
			Child(menus, "PauseMenu", Vector3.zero).AddComponent<MenuWindow>().gameObject.SetActive(false);

			GameObject btn = new GameObject("TowButton");
			btn.AddComponent<BoxCollider>();
			Child(btn, "Sprite", Vector3.zero).AddComponent<exSprite>();
			TowGUIButton towButton = btn.AddComponent<TowGUIButton>();
			towButton.anim = btn.AddComponent<GameObjectAnimation>();
			button = btn.GetComponent<Button>();

			GameObject obj = new GameObject("Car");
			obj.transform.position = new Vector3(0, 0, -8);
			tow = obj.AddComponent<TowObject>();
			obj.AddComponent<Rigidbody>();
			// With no trailer the tests expect this joint to be gone after loading; with a trailer
			// its connectedBody is expected null once hooked.
			obj.AddComponent<SpringJoint>();
			tow.staticColliders = Child(obj, "Static", Vector3.zero);
			tow.staticColliders.AddComponent<BoxCollider>();
			tow.slidingColliders = Child(obj, "Sliding", Vector3.zero);
			tow.slidingColliders.AddComponent<BoxCollider>();
			Child(obj, "Anchor", new Vector3(0, 0, 2)).AddComponent<AnchorPoint>();
			GameObject wheels = Child(obj, "Wheels", Vector3.zero);
			TowObjectWheels towWheels = wheels.AddComponent<TowObjectWheels>();
			// Two wheels, each with a Visual child; the rewind test sets rpm and the Visual
			// rotation on wheel 0 and expects both back.
			towWheels.allWheels = new Wheel[2];
			for (int i = 0; i < 2; i++)
			{
				towWheels.allWheels[i] = Child(wheels, "W" + i, new Vector3(i, 0, 0)).AddComponent<Wheel>();
				Child(towWheels.allWheels[i].gameObject, "Visual", Vector3.zero);
			}
			Child(obj, "Slide", new Vector3(0, 0, 1)).AddComponent<BoxCollider>().gameObject.AddComponent<TowObjectSlideDown>();
			trigger = Child(obj, "Trigger", Vector3.zero).AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.gameObject.AddComponent<TowObjectTrigger>();
			obj.AddComponent<TowObjectStateRecorder>();
		});
		// TowStateChanged is hooked before any Step, so when load is false the log also captures
		// the object's initialization transitions.
		SceneManager.LoadScene(UnitySceneManager.GameSceneName);
		tow.TowStateChanged += (from, to) => log.Add(from + ">" + to);
		if (load)
		{
			// One step completes the load; GetComponentInChildren(true) is needed because the
			// light child is inactive.
			Host.Step();
			light = Cab.GetComponentInChildren<EmergencyLights>(true).transform.GetChild(0).gameObject;
			tow.ObjectBusy += () => log.Add("busy");
			tow.ObjectHookedUp += () => log.Add("hooked");
			tow.ObjectReleased += () => log.Add("released");
			log.Clear();
		}
	}

	/// <summary>
	/// The spawned vehicle held by GameManager, not the prefab registered in Level.
	/// </summary>
	static Vehicle Cab
	{
		get { return GameManager.Instance.Vehicle; }
	}

	/// <summary>
	/// The button counts as visible only while its layer is "GUI".
	/// </summary>
	bool Shown
	{
		get { return button.gameObject.layer == LayerMask.NameToLayer("GUI"); }
	}

	/// <summary>
	/// Equals the wheels' own transform while attached, or the trailer transform once the object is
	/// hooked on a trailer.
	/// </summary>
	Transform Wheel0Parent
	{
		get { return tow.myWheels.allWheels[0].transform.parent; }
	}

	/* Loads the level with a trailer, starts play (rewind records from then on) and enters the object's trigger. */
	void PlayWithATrailerAtTheObject()
	{
		Level(true);
		// The move and two steps are what make IsGameStarted true, which the next line checks.
		Cab.transform.position += Vector3.forward;
		Host.Step();
		Host.Step();
		Assert.True(GameManager.Instance.IsGameStarted);
		Host.TriggerEnter(trigger, Cab.GetComponent<Collider>());
	}

	/// <summary>
	/// All three input gates must agree: touches unblocked, PlayerInput enabled and the cab able to
	/// drive.
	/// </summary>
	static void AssertInput(bool on)
	{
		Assert.Equal(on, !DragObserver.BlockTouches);
		Assert.Equal(on, PlayerInput.Instance.IsEnabled);
		Assert.Equal(on, Cab.GetComponent<TouchScreenCarController>().canDrive);
	}

	[Fact]
	public void WithATrailerTheButtonWinchesTheObjectOnAndSetsItDownAgain()
	{
		Level(true);
		Assert.Equal(TowedObjectState.Free, tow.TowState);
		Assert.False(Shown);
		Host.TriggerEnter(trigger, Cab.GetComponent<Collider>());
		Assert.True(Shown);

		// A press starts the winch: Busy at once, button hidden, trailer on and body non-kinematic
		// so the joint can pull.
		button.Press();
		Assert.Equal(TowedObjectState.Busy, tow.TowState);
		Assert.False(Shown);
		Assert.True(Cab.GetComponent<TrailerController>().TrailerEnabled);
		Assert.False(tow.GetComponent<Rigidbody>().isKinematic);
		Host.Step();
		AssertInput(false);
		Assert.False(DragObserver.Instance.Cam.enabled);
		// An open pause menu turns the drag camera and touches back on; closing it must block them
		// again.
		MenuManager.Instance.OpenMenu("PauseMenu", false);
		Host.Step();
		Assert.True(DragObserver.Instance.Cam.enabled && !DragObserver.BlockTouches);
		MenuManager.Instance.CloseMenu("PauseMenu");
		Host.Step();
		Assert.True(!DragObserver.Instance.Cam.enabled && DragObserver.BlockTouches);

		// After 6 s the hook is done: joint let go, object under the trailer Body, wheel 0 moved
		// to the trailer and disabled, input returned.
		Host.Run(6f);
		Assert.Equal(new[] { "Free>Busy", "busy", "Busy>Hooked", "hooked" }, log);
		Assert.Null(tow.GetComponent<SpringJoint>().connectedBody);
		Assert.Same(GameManager.Instance.Trailer.transform.GetChild(0).GetChild(0), tow.transform.parent);
		Assert.Equal(new Vector3(0, 1, -4), tow.transform.localPosition);
		Assert.Same(GameManager.Instance.Trailer.transform, Wheel0Parent);
		Assert.False(tow.myWheels.allWheels[0].enabled);
		Assert.True(light.activeSelf);
		Assert.True(Shown);
		AssertInput(true);
		Assert.True(DragObserver.Instance.Cam.enabled);

		log.Clear();
		// Release re-parents at once but completes within 4 s, turning the trailer off and keeping
		// the slide-down part under the object.
		button.Press();
		Assert.Null(tow.transform.parent);
		Assert.Same(tow.myWheels.transform, Wheel0Parent);
		Host.Run(4f);
		Assert.Equal(new[] { "Hooked>Busy", "busy", "Busy>Released", "released" }, log);
		Assert.False(Cab.GetComponent<TrailerController>().TrailerEnabled);
		Assert.Same(tow.transform, tow.GetComponentInChildren<TowObjectSlideDown>(true).transform.parent);
		Assert.False(light.activeSelf);
		AssertInput(true);
		Assert.True(Shown);
		Host.TriggerExit(trigger, Cab.GetComponent<Collider>());
		Assert.False(Shown);
	}

	[Fact]
	public void WithoutATrailerAFadeHidesTheMoveToTheCarAnchorAndBack()
	{
		Level(false);
		Assert.Null(tow.GetComponent<SpringJoint>());
		Host.TriggerEnter(trigger, Cab.GetComponent<Collider>());
		button.Press();
		// At 0.9 s the fade is nearly full and the object is still Busy with input blocked.
		Host.Run(0.9f);
		Assert.Equal(TowedObjectState.Busy, tow.TowState);
		Assert.True(AnimationManager.Instance.FadeAmount > 0.8f);
		AssertInput(false);
		// One more second ends the move: object at local zero on the truck's AnchorPoint and
		// Hooked.
		Host.Run(1f);
		Transform carAnchor = Cab.transform.parent.Find("AnchorPoint");
		Assert.Same(carAnchor, tow.transform.parent);
		Assert.Equal(Vector3.zero, tow.transform.localPosition);
		Assert.Equal(TowedObjectState.Hooked, tow.TowState);
		Assert.True(light.activeSelf && Shown);
		AssertInput(true);

		// Release drops the object at the anchor's Drop point and makes it kinematic.
		button.Press();
		Host.Run(3f);
		Assert.Equal(new[] { "Free>Busy", "busy", "Busy>Hooked", "hooked", "Hooked>Busy", "busy", "Busy>Released", "released" }, log);
		Assert.Null(tow.transform.parent);
		Assert.Equal(carAnchor.GetChild(0).position, tow.transform.position);
		Assert.True(tow.GetComponent<Rigidbody>().isKinematic);
		Assert.False(light.activeSelf);
		AssertInput(true);

		// A restart while the object rides busy on the car anchor leaves it behind at its start.
		button.Press();
		Host.Run(1.2f);
		Assert.Same(carAnchor, tow.transform.parent);
		GameManager.Instance.RestartLevel();
		Assert.Null(tow.transform.parent);
		Assert.Equal(new Vector3(0, 0, -8), tow.transform.position);
	}

	[Fact]
	public void DoActionIgnoresTapsWhileUnitializedOrBusy()
	{
		// With load false no step has run, so the object is still Unitialized and DoAction must do
		// nothing.
		Level(true, false);
		tow.DoAction();
		Assert.Equal(TowedObjectState.Unitialized, tow.TowState);
		// The first step logs a Unitialized>Unitialized entry before Unitialized>Free.
		Host.Step();
		Assert.Equal(new[] { "Unitialized>Unitialized", "Unitialized>Free" }, log);

		tow.DoAction();
		Host.Run(2f);
		// This call lands while Busy; the single Free>Busy in the log shows it was ignored.
		tow.DoAction();
		Assert.Equal(TowedObjectState.Busy, tow.TowState);
		Host.Run(5f);
		Assert.Equal(TowedObjectState.Hooked, tow.TowState);
		Assert.Equal(new[] { "Unitialized>Unitialized", "Unitialized>Free", "Free>Busy", "Busy>Hooked" }, log);
	}

	[Fact]
	public void ARestartDuringOrAfterAHookGivesInputBackAndFreesTheObject()
	{
		Level(true);
		Collider cab = Cab.GetComponent<Collider>();
		Host.TriggerEnter(trigger, cab);
		button.Press();
		Host.Run(2f);
		AssertInput(false);
		// Restart mid-winch, at 2 s, must give input back at once and free the object.
		GameManager.Instance.RestartLevel();
		AssertInput(true);
		Assert.True(DragObserver.Instance.Cam.enabled);
		Assert.Equal(TowedObjectState.Free, tow.TowState);
		Assert.True(tow.GetComponent<Rigidbody>().isKinematic);
		Assert.False(Shown);
		// Running on checks that nothing blocks input again after the restart.
		Host.Run(3f);
		AssertInput(true);

		// The button is hidden after a restart, so the cab leaves and re-enters to bring it back.
		Host.TriggerExit(trigger, cab);
		Host.TriggerEnter(trigger, cab);
		button.Press();
		Host.Run(6f);
		Assert.Equal(TowedObjectState.Hooked, tow.TowState);
		GameManager.Instance.RestartLevel();
		Assert.Equal(TowedObjectState.Free, tow.TowState);
		Assert.Null(tow.transform.parent);
		Assert.Equal(new Vector3(0, 0, -8), tow.transform.position);
		Assert.Same(tow.myWheels.transform, Wheel0Parent);
		Assert.False(GameManager.Instance.Trailer.GetComponentInChildren<BoxCollider>(true).enabled);
		AssertInput(true);
	}

	[Fact]
	public void RewindingAHookedObjectPutsItBackAndStopResumesTheHook()
	{
		PlayWithATrailerAtTheObject();
		button.Press();
		Host.Run(2f);
		// Pulled part of the way in by the joint.
		Rigidbody body = tow.GetComponent<Rigidbody>();
		// A made-up mid-pull state at 2 s: position, velocity, wheel rpm and visual rotation that
		// rewind has to restore.
		tow.transform.position = new Vector3(0, 0, -7);
		body.velocity = new Vector3(0, 0, 0.5f);
		tow.myWheels.allWheels[0].rpm = 30;
		tow.myWheels.allWheels[0].transform.GetChild(0).localRotation = Quaternion.Euler(90, 0, 0);
		Host.Run(5f);
		Assert.Equal(TowedObjectState.Hooked, tow.TowState);
		// Cleared after the hook so the restored values can only come from the recording.
		body.velocity = Vector3.zero;
		tow.myWheels.allWheels[0].rpm = 0;

		GameStateRecorder.Instance.StartRewind();
		Host.Run(4f);
		Assert.Equal(TowedObjectState.Busy, tow.TowState);
		Assert.Null(tow.transform.parent);
		Assert.Equal(new Vector3(0, 0, -7), tow.transform.position);
		Assert.Equal(new Vector3(0, 0, 0.5f), body.velocity);
		Assert.Same(tow.myWheels.transform, Wheel0Parent);
		Assert.Equal(30, tow.myWheels.allWheels[0].rpm);
		Assert.Equal(Quaternion.Euler(90, 0, 0), tow.myWheels.allWheels[0].transform.GetChild(0).localRotation);

		// Stopping the rewind reconnects the joint at once; input is blocked again after a step
		// and the hook completes.
		GameStateRecorder.Instance.StopRewind();
		Assert.True(tow.jointConnected);
		Host.Step();
		AssertInput(false);
		Host.Run(5f);
		Assert.Equal(TowedObjectState.Hooked, tow.TowState);
		Assert.Same(GameManager.Instance.Trailer.transform, Wheel0Parent);
		AssertInput(true);
	}

	[Fact]
	public void TheButtonStaysWithTheObjectThatSignedUpLast()
	{
		Level(false, false);
		// The copy is made before the first step, so both objects initialize.
		TowObject second = Object.Instantiate(tow.gameObject).GetComponent<TowObject>();
		Host.Step();
		Collider cab = Cab.GetComponent<Collider>();
		Host.TriggerEnter(trigger, cab);
		// Entering the second trigger and then leaving the first must keep the button bound to the
		// second object.
		Host.TriggerEnter(second.GetComponentInChildren<TowObjectTrigger>().GetComponent<Collider>(), cab);
		Host.TriggerExit(trigger, cab);
		Assert.True(Shown);
		button.Press();
		Assert.Equal(TowedObjectState.Busy, second.TowState);
		Assert.Equal(TowedObjectState.Free, tow.TowState);
	}

	[Fact]
	public void RewindingToBeforeAReleaseKeepsTheObjectHooked()
	{
		PlayWithATrailerAtTheObject();
		button.Press();
		// Hooked after 7 s; the release press is then rewound past 0.5 s later, so the object must
		// stay hooked and kinematic.
		Host.Run(7f);
		button.Press();
		Host.Run(0.5f);
		GameStateRecorder.Instance.StartRewind();
		Host.Run(1.5f);
		GameStateRecorder.Instance.StopRewind();
		Host.Run(3f);
		Assert.Equal(TowedObjectState.Hooked, tow.TowState);
		Assert.True(Cab.GetComponent<TrailerController>().TrailerEnabled);
		Assert.True(tow.GetComponent<Rigidbody>().isKinematic);
		AssertInput(true);
	}

	[Fact]
	public void RewindingToBeforeThePressFreesTheObjectAndGivesInputAndButtonBack()
	{
		PlayWithATrailerAtTheObject();
		// The press comes 1 s into play; a 2 s rewind goes back before it, so the object is Free,
		// the joint disconnected and the button usable again.
		Host.Run(1f);
		button.Press();
		Host.Run(1f);
		GameStateRecorder.Instance.StartRewind();
		Host.Run(2f);
		GameStateRecorder.Instance.StopRewind();
		Host.Run(2f);
		Assert.Equal(TowedObjectState.Free, tow.TowState);
		Assert.True(tow.GetComponent<Rigidbody>().isKinematic);
		Assert.False(tow.jointConnected);
		AssertInput(true);
		Assert.True(Shown);
		button.Press();
		Assert.Equal(TowedObjectState.Busy, tow.TowState);
	}
}
