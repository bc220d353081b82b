/*
 * Snow cleaning (CleaningArea*, CleaningAreaManager, SnowPlow, ProgressIcon) and parking-spot outlines
 * (VehiclePlacement, VehicleVisualPlacement) on levels built here.
 */
using System;
using System.Linq;
using ParkingGame;
using ParkingGame.Gameplay;
using ParkingGame.Waypoints;
using Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SnowAndOutlineTests : GameTest
{
	/// <summary>
	/// These fields are filled by LoadSnowLevel and read by the Enter, Exit and Plow helpers and
	/// the snow tests.
	/// </summary>
	CleaningArea[] areas;
	ProgressIcon[] icons;
	GameObjectAnimation border;
	SnowPlow plow;
	Collider plowCollider;

	static GameObject Child(GameObject parent, string name, Vector3 position = default)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = position;
		return go;
	}

	/* Loads a game scene holding the vehicle from the prefab and what build adds, and runs the first frame. */
	static void LoadLevel(VehicleType type, GameObject prefab, Action build)
	{
		// The vehicle type is set before the resource is registered, so the prefab is found under
		// the same key the game loads from.
		GameSettings.Instance.levelSettings.VehicleType = type;
		Host.RegisterResource("Vehicles/" + type, prefab);
		Host.RegisterScene(UnitySceneManager.GameSceneName, () =>
		{
			GameObject game = new GameObject("GameManager");
			game.AddComponent<GameManager>();
			game.AddComponent<WaypointManager>();
			game.AddComponent<GameStateRecorder>();
			game.AddComponent<PlayerInput>();
			build();
		});
		// Loading the scene runs the registered builder, and the Step then runs the first frame.
		SceneManager.LoadScene(UnitySceneManager.GameSceneName);
		Host.Step();
	}

	static void StartGame()
	{
		// Moving the vehicle one unit forward and running two frames is enough for the game to
		// count as started.
		GameManager.Instance.Vehicle.transform.position += Vector3.forward;
		Host.Step();
		Host.Step();
		Assert.True(GameManager.Instance.IsGameStarted);
	}

	/* A snow level: the truck's plow (two trails), iconCount icons and one area per cellCounts entry. */
	void LoadSnowLevel(int iconCount, params int[] cellCounts)
	{
		GameObject root = Host.MakePrefab(new GameObject("Street_Cleaning_Truck"));
		GameObject cab = Child(root, "Cab");
		cab.AddComponent<Vehicle>();
		// The plow sits 2 units in front of the cab, on the SandCleaner layer that the cleaning
		// triggers respond to.
		GameObject plowGo = Child(cab, "Plow", new Vector3(0, 0, 2));
		plowGo.layer = LayerMask.NameToLayer("SandCleaner");
		plowGo.AddComponent<BoxCollider>().isTrigger = true;
		SnowPlow prefabPlow = plowGo.AddComponent<SnowPlow>();
		for (int i = 0; i < 2; i++)
		{
			prefabPlow.trailsObjects.Add(new SnowPlow.TrailObject { go = Child(plowGo, "Trail" + i) });
		}
		LoadLevel(VehicleType.Street_Cleaning_Truck, root, () =>
		{
			CleaningAreaManager manager = new GameObject("CleaningAreaManager").AddComponent<CleaningAreaManager>();
			border = manager.border = Child(manager.gameObject, "Border").AddComponent<GameObjectAnimation>();
			icons = manager.areasProgress = new ProgressIcon[iconCount];
			for (int i = 0; i < iconCount; i++)
			{
				icons[i] = Child(manager.gameObject, "Icon" + i).AddComponent<ProgressIcon>();
				icons[i].fill = Child(icons[i].gameObject, "Fill").transform;
			}
			areas = new CleaningArea[cellCounts.Length];
			for (int a = 0; a < areas.Length; a++)
			{
				GameObject go = new GameObject("Area" + a);
				areas[a] = go.AddComponent<CleaningArea>();
				GameObject main = Child(go, "Main");
				main.AddComponent<BoxCollider>().isTrigger = true;
				areas[a].mainCollider = main.AddComponent<CleaningAreaMainCollider>();
				areas[a].mainCollider.thisCleaningArea = areas[a];
				for (int i = 0; i < cellCounts[a]; i++)
				{
					// Cells are spaced one unit apart along x, each a trigger with a renderer to
					// hide once cleaned.
					GameObject cell = Child(go, "Cell" + i, new Vector3(i, 0, 0));
					cell.AddComponent<BoxCollider>().isTrigger = true;
					cell.AddComponent<CleaningAreaCollider>();
					cell.AddComponent<MeshRenderer>();
				}
			}
		});
		plow = UnityEngine.Object.FindObjectOfType<SnowPlow>();
		plowCollider = plow.GetComponent<Collider>();
	}

	void Enter(CleaningArea area) { Host.TriggerEnter(area.mainCollider.GetComponent<Collider>(), plowCollider); }

	void Exit(CleaningArea area) { Host.TriggerExit(area.mainCollider.GetComponent<Collider>(), plowCollider); }

	/* The plow drives over cells from..to-1 of the area, then the manager polls. */
	void Plow(CleaningArea area, int from, int to)
	{
		// Each cell gets an enter and then an exit, and the half-second Run gives the manager time
		// to poll progress.
		for (int i = from; i < to; i++)
		{
			Collider cell = area.cleaningAreaColliders[i].GetComponent<Collider>();
			Host.TriggerEnter(cell, plowCollider);
			Host.TriggerExit(cell, plowCollider);
		}
		Host.Run(0.5f);
	}

	[Fact]
	public void PlowingTheAreasCleansThemAndEndsTheLevel()
	{
		LoadSnowLevel(3, 4, 4);
		// Three icons for two areas: only the first two icons are shown.
		Assert.Equal(new[] { true, true, false }, icons.Select(icon => icon.gameObject.activeSelf));
		StartGame();

		Enter(areas[0]);
		Assert.True(plow.isTriggerd);
		Assert.True(plow.trailsObjects[0].go.activeSelf);
		// A second cleaner collider enters and leaves while the first stays inside.
		GameObject blade = Child(plow.gameObject, "Blade");
		blade.layer = plow.gameObject.layer;
		Collider main = areas[0].mainCollider.GetComponent<Collider>();
		Host.TriggerEnter(main, blade.AddComponent<BoxCollider>());
		Host.TriggerExit(main, blade.GetComponent<Collider>());
		// The second collider leaving does not end the plow's contact while the plow itself is
		// still inside.
		Assert.True(plow.isTriggerd);
		Plow(areas[0], 0, 2);
		// 2 of 4 cells cleaned gives a fill of 0.5.
		Assert.Equal(0.5f, icons[0].fill.localScale.x, 3);
		Plow(areas[0], 2, 4);
		Assert.True(areas[0].isCleaned);
		Assert.All(areas[0].GetComponentsInChildren<Renderer>(), r => Assert.False(r.enabled));
		Assert.False(plow.trailsObjects[0].go.activeSelf);
		Assert.False(plow.isTriggerd);
		Exit(areas[0]);
		// One area is still dirty, so the game keeps playing.
		Assert.Equal(GameState.Playing, GameManager.Instance.State);

		Enter(areas[1]);
		Plow(areas[1], 0, 4);
		// The last area is cleaned, which ends the level with the end-game animation.
		Assert.Equal(GameState.EndGameAnimation, GameManager.Instance.State);

		// A restart makes each area and cell dirty again, shows the renderers and re-enables the
		// main trigger.
		GameManager.Instance.RestartLevel();
		Assert.All(areas, area => Assert.False(area.isCleaned));
		Assert.All(areas[0].GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
		Assert.All(areas[0].cleaningAreaColliders, cell => Assert.False(cell.isCleaned));
		Assert.True(areas[0].mainCollider.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void AnAreaCountsCleanOnlyAboveNinetyFivePercent()
	{
		LoadSnowLevel(2, 20, 25);
		StartGame();
		Enter(areas[0]);
		Plow(areas[0], 0, 19);
		// 19 of 20 cells is exactly 0.95, which is not enough to count as clean.
		Assert.Equal(0.95f, icons[0].fill.localScale.x, 3);
		Assert.False(areas[0].isCleaned);
		Plow(areas[0], 19, 20);
		Assert.True(areas[0].isCleaned);
		Exit(areas[0]);

		Enter(areas[1]);
		Plow(areas[1], 0, 24);
		// 24 of 25 is 0.96, which is above 0.95, so the area counts as clean and its icon jumps to
		// 1.
		Assert.True(areas[1].isCleaned);
		Assert.Equal(1f, icons[1].fill.localScale.x);
	}

	[Fact]
	public void AnAreaBeyondTheIconsGetsNoneUntilARestartFreesThem()
	{
		LoadSnowLevel(1, 4, 4);
		Assert.True(icons[0].gameObject.activeSelf);
		StartGame();
		Enter(areas[0]);
		Plow(areas[0], 0, 1);
		Exit(areas[0]);
		Host.Run(0.5f);
		// The area keeps its icon after the plow leaves.
		Assert.Same(icons[0], areas[0].progressIcon);

		Enter(areas[1]);
		Plow(areas[1], 0, 2);
		Assert.Null(areas[1].progressIcon);
		// The only icon still shows area 0's 1 of 4 cells, 0.25, and area 1 gets no icon.
		Assert.Equal(0.25f, icons[0].fill.localScale.x, 3);

		GameManager.Instance.RestartLevel();
		StartGame();
		Enter(areas[1]);
		Host.Run(0.5f);
		// After the restart the icon is free, and area 1 takes it on entry.
		Assert.Same(icons[0], areas[1].progressIcon);
	}

	[Fact]
	public void GearsTurnThePlowAndTheBorderShowsOnlyWhilePlaying()
	{
		LoadSnowLevel(1, 4);
		StartGame();
		PlayerInput.Instance.RegisterAction(PlayerInput.InputActions.GearDown);
		// GearDown turns the plow to face backwards, 180 degrees about Y; GearUp turns it back.
		Assert.Equal(180f, plow.transform.localEulerAngles.y, 3);
		PlayerInput.Instance.RegisterAction(PlayerInput.InputActions.GearUp);
		Assert.Equal(Quaternion.identity, plow.transform.localRotation);

		Host.Run(1f);
		Assert.Equal(Vector3.one, border.transform.localScale);
		GameStateRecorder.Instance.StartRewind();
		Host.Run(1f);
		// The border shrinks to zero while rewinding.
		Assert.Equal(Vector3.zero, border.transform.localScale);
		GameManager.Instance.PauseLevel(true);
		GameStateRecorder.Instance.StopRewind();
		Host.Run(1f);
		// It stays hidden while the game is paused, even once the rewind has stopped.
		Assert.Equal(Vector3.zero, border.transform.localScale);
		GameManager.Instance.PauseLevel(false);
		GameStateRecorder.Instance.StartRewind();
		GameStateRecorder.Instance.StopRewind();
		Host.Run(1f);
		Assert.Equal(Vector3.one, border.transform.localScale);
		GameManager.Instance.PlayEndGameAnimation();
		Host.Run(1f);
		// The end-game animation hides the border as well.
		Assert.Equal(Vector3.zero, border.transform.localScale);
	}

	/* A prefab: a blank object, with a material if it draws. */
	static GameObject Prefab(string name, bool drawn = false)
	{
		GameObject go = Host.MakePrefab(new GameObject(name));
		if (drawn)
		{
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		}
		return go;
	}

	/* A truck: cab 2 x 3 x 5 centred at z = cabZ, and a 2 x 3 x 6 trailer from z = -3 back when asked. */
	static GameObject Truck(bool trailer, float cabZ = 0)
	{
		GameObject root = Prefab("Truck");
		GameObject cab = Child(root, "Cab", new Vector3(0, 1.5f, cabZ));
		cab.transform.localScale = new Vector3(2, 3, 5);
		cab.layer = LayerMask.NameToLayer("Vehicle");
		cab.AddComponent<Vehicle>();
		cab.AddComponent<BoxCollider>();
		cab.AddComponent<MeshRenderer>();
		if (trailer)
		{
			GameObject back = Child(root, "Trailer", new Vector3(0, 1.5f, -6));
			back.transform.localScale = new Vector3(2, 3, 6);
			back.AddComponent<Trailer>();
			back.AddComponent<MeshRenderer>();
		}
		return root;
	}

	/* A parking waypoint at (10, 0, 20 + 10 * index), turned sideways, with a VehicleVisualPlacement. */
	static VehicleVisualPlacement Spot(int index, GameObject visual)
	{
		GameObject go = new GameObject("Spot" + index);
		go.transform.position = new Vector3(10, 0, 20 + 10 * index);
		go.transform.rotation = Quaternion.Euler(0, 90, 0);
		go.AddComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<Waypoint>().index = index;
		VehicleVisualPlacement placement = go.AddComponent<VehicleVisualPlacement>();
		placement.pointer = Prefab("Pointer");
		placement.stretchableArea = visual.GetComponent<WaypointVisual>();
		return placement;
	}

	static GameObject WaypointVisualPrefab()
	{
		GameObject visual = Prefab("WaypointVisual", true);
		visual.AddComponent<WaypointVisual>();
		Host.RegisterResource("Waypoints/WaypointVisual", visual);
		return visual;
	}

	static VehiclePlacement Outline(GameObject visual)
	{
		VehiclePlacement outline = new GameObject("Outline").AddComponent<VehiclePlacement>();
		outline.transform.position = new Vector3(-10, 0, 0);
		outline.outlineTile = Prefab("Tile", true);
		outline.pointer = Prefab("Pointer");
		outline.stretchableArea = visual ? visual.GetComponent<WaypointVisual>() : null;
		return outline;
	}

	static Transform Named(Component under, string name)
	{
		return under.GetComponentsInChildren<Transform>(true).Single(t => t.name == name);
	}

	[Fact]
	public void TheParkingSpotIsOutlinedAndItsAreaShowsOnceEveryWaypointIsVisited()
	{
		VehicleVisualPlacement spot = null, last = null;
		VehiclePlacement outline = null;
		LoadLevel(VehicleType.DeliveryTruck, Truck(true), () =>
		{
			GameObject visual = WaypointVisualPrefab();
			spot = Spot(0, visual);
			spot.arrowDown = Prefab("ArrowDown");
			spot.frame = Prefab("Frame", true).AddComponent<FrameVisual>();
			last = Spot(1, visual);
			outline = Outline(visual);
		});
		// Cab and trailer together span 11.5 along z, so the frame is 2 x 3 x 11.5 scaled by 1.08.
		Assert.Equal(new Vector3(2, 3, 11.5f) * 1.08f, Named(spot, "OutlineFrame").localScale);
		BoxCollider cab = spot.cabOutline.GetComponent<BoxCollider>();
		Assert.Equal(("TruckPlacement", new Vector3(2, 3, 5)), (cab.tag, cab.size));
		BoxCollider trailer = spot.trailerOutlines[0].GetComponent<BoxCollider>();
		Assert.Equal(("TrailerPlacement", new Vector3(2, 3, 6)), (trailer.tag, trailer.size));
		WaypointVisual area = spot.vehiclePlacement.GetComponentInChildren<WaypointVisual>(true);
		WaypointVisual outlineArea = outline.GetComponentInChildren<WaypointVisual>(true);
		// The area is the vehicle's 2 x 3 x 11.5 box grown by one unit on each axis.
		Assert.Equal(new Vector3(3, 4, 12.5f), area.Size);

		// The arrows glide from 80 % of the half length behind the centre over 80 % of the length in 2 s,
		// then again; the spot's shows from the game start on.
		float start = -3.25f - 5.75f * 0.8f;
		// start is -3.25 - 4.6 = -7.85. After 1 s, half of a 2 s glide over 9.2, the outline's
		// arrow is about 4.6 ahead.
		Host.Run(1f);
		Assert.InRange(outline.pointerArrow.transform.localPosition.z - start, 4.2f, 5f);
		// The spot's arrow stays at its start until the game has started.
		Assert.Equal(start, spot.pointerArrow.transform.localPosition.z, 3);
		StartGame();
		Host.Run(1f);
		Assert.InRange(spot.pointerArrow.transform.localPosition.z - start, 4.2f, 5f);
		Host.Run(1.5f);
		// 2.5 s after the start the arrow is 0.5 s into its second glide, about 2.3 ahead of
		// start.
		Assert.InRange(spot.pointerArrow.transform.localPosition.z - start, 2f, 2.8f);

		Assert.False(area.Enabled || outlineArea.Enabled || spot.arrowDown.activeSelf);
		Host.TriggerEnter(spot.GetComponent<BoxCollider>(), GameManager.Instance.Vehicle.GetComponent<BoxCollider>());
		// Visiting waypoint 0 alone shows nothing; the area and the down arrow wait for the last
		// waypoint.
		Assert.False(area.Enabled || outlineArea.Enabled || spot.arrowDown.activeSelf);
		Host.TriggerEnter(last.GetComponent<BoxCollider>(), GameManager.Instance.Vehicle.GetComponent<BoxCollider>());
		Assert.True(area.Enabled && outlineArea.Enabled && spot.arrowDown.activeSelf);
	}

	[Fact]
	public void OutlineTilesFitTheCabAndTheTrailers()
	{
		foreach (bool trailer in new[] { false, true })
		{
			// Each case resets the host so the two levels do not share objects.
			Host.Reset();
			VehiclePlacement outline = null;
			LoadLevel(VehicleType.DeliveryTruck, Truck(trailer), () => outline = Outline(null));
			Func<string, Vector3> scale = name => Named(outline, name).localScale;
			// The front tile spans the 2-unit cab plus a 0.5 tile on each side, 3 in all; the side
			// tiles run the cab's 5-unit length.
			Assert.Equal(new Vector3(3, 1, 0.5f), scale("CabinFront"));
			Assert.Equal(new Vector3(0.5f, 1, 5), scale("CabinLeft"));
			Assert.Equal(new Vector3(0.5f, 1, 5), scale("CabinRight"));
			if (trailer)
			{
				// Trailer span: 11.5 m in all, less the 5 m cab and half the 0.5 m gap.
				Assert.Equal(new Vector3(0.5f, 1, 6.25f), scale("TrailerLeft"));
				Assert.Equal(new Vector3(0.5f, 1, 6.25f), scale("TrailerRight"));
				Assert.Equal(new Vector3(3, 1, 0.5f), scale("TrailerBack"));
				// The side tiles' centre: 5.75 - 6.25 / 2 + 0.5 behind the truck's centre at -3.25.
				Assert.Equal(-6.375f, Named(outline, "TrailerLeft").position.z);
				// With a trailer, the trailer's back tile closes the outline and no back tile is
				// made for the cab.
				Assert.DoesNotContain(outline.GetComponentsInChildren<Transform>(), t => t.name == "CabinBack");
			}
			else
			{
				Assert.Equal(new Vector3(3, 1, 0.5f), scale("CabinBack"));
			}
		}
	}

	[Fact]
	public void FinishMarkersShowByWaypointIndexAndSitAtATowTrucksCab()
	{
		VehicleVisualPlacement[] spots = new VehicleVisualPlacement[4];
		// The tow truck's cab is centred at z = 2 with no trailer.
		LoadLevel(VehicleType.Tow_Truck, Truck(false, 2), () =>
		{
			GameObject visual = WaypointVisualPrefab();
			GameObject marker = Prefab("Marker");
			Child(marker, "WallFilled");
			for (int i = 0; i < spots.Length; i++)
			{
				spots[i] = Spot(i, visual);
				spots[i].useFixedFinishMarker = true;
				spots[i].fixedFinishMarker = marker;
			}
		});
		// Each spot holds its own clone of the shared marker prefab, named with the "(Clone)"
		// suffix.
		Transform[] markers = spots.Select(spot => Named(spot, "Marker(Clone)")).ToArray();
		Assert.All(markers, marker => Assert.False(marker.gameObject.activeSelf));
		// The marker sits at the cab outline's position and starts hidden.
		Assert.Equal(spots[0].cabOutline.transform.position, markers[0].position);
		Assert.Equal(new Vector3(1, 1, 1.35f), markers[0].localScale);

		StartGame();
		// After the start, markers show for the first three waypoints only.
		Assert.Equal(new[] { true, true, true, false }, markers.Select(marker => marker.gameObject.activeSelf));
		// Only waypoint 0's marker has its WallFilled child switched on.
		Assert.Equal(new[] { true, false, false }, markers.Take(3).Select(marker => marker.GetChild(0).gameObject.activeSelf));
	}
}
