/*
 * Fire patrol on the example's fire level (FireLevel): the menu button, a fire fight with the
 * arrows, the rules of the time budget, the target band and the high score, the continue-by-video offer
 * and the HUD.
 */
using ParkingGame.Cameras;
using ParkingGame.CustomAddons;
using ParkingGame.FirePatrol;
using ParkingGame.Gameplay;
using Settings;
using UI;
using UnityEngine;
using Xunit;
using CameraType = ParkingGame.Cameras.CameraType;

public class FirePatrolTests : GameTest
{
	/// <summary>
	/// The popup the continue offer opens as; tests compare it with the current popup and close it
	/// by name.
	/// </summary>
	const string ContinueMenu = "FirePatrolContinueVideoAdMenu";

	static GameManager Game => GameManager.Instance;
	static FirePatrolSystem Patrol => FirePatrolSystem.Instance;
	/// <summary>
	/// Looked up on each use, so after a reload it is the new scene's bar.
	/// </summary>
	static FirePatrolStarsBar Bar => Object.FindObjectOfType<FirePatrolStarsBar>();
	static ResultsFirePatrol Results => ResultsFirePatrol.Instance;

	/// <summary>
	/// The trigger under the point's parking spot, which tests enter and exit by hand.
	/// </summary>
	static Collider Zone(FirePatrolPoint point) => point.parkingSpot.GetComponentInChildren<FirePatrolPointTrigger>().collider;

	static void LoadLevel()
	{
		FireLevel.Register();
		FireLevel.Load();
	}

	/* Moves the truck one metre toward target in one frame. */
	static void Roll(Vector3 target)
	{
		Transform truck = Game.Vehicle.transform.root;
		truck.position = Vector3.MoveTowards(truck.position, target, 1f);
		Host.Step();
	}

	/* The truck rolls off, so the round starts and the clock runs; then it stands until the time is up. */
	static void DriveOffAndWaitForTheEnd()
	{
		FireLevel.DriveTo(new Vector3(0, 0, 3));
		// Stops on a pause too, because the continue offer pauses the game while it is still
		// Playing.
		while (Game.State == GameState.Playing && !Game.IsPaused)
		{
			Host.Step();
		}
	}

	/* Drives into the current fire's zone and stands there until the fire is out. */
	static void ExtinguishAndStay()
	{
		FirePatrolPoint point = Patrol.currentPatrolPoint;
		FireLevel.DriveTo(point.parkingSpot.position);
		Host.TriggerEnter(Zone(point), FireLevel.TruckCollider);
		// Steps until the point is no longer active, that is, until its fire is out.
		while (point.IsActive)
		{
			Host.Step();
		}
	}

	/// <summary>
	/// A release of a default touch, which serves as a press.
	/// </summary>
	static void Touch(ObserverCollider observer) => observer.ReleaseTouch(new ObserverTouch());

	[Fact]
	public void MenuButtonShowsTheBestAndLoadsAFireLevel()
	{
		GameSettings.Instance.levelSettings = new LevelSettings { GameMode = GameMode.Sandbox };
		// The stored best the button must show as its label.
		PlayerPrefs.SetInt(FirePatrolSystem.key_pref_achievedPatrolPointsBest, 7);
		CrossPromotion.IconsShown = true;
		FireLevel.Register();
		FirePatrolButton button = null;
		Host.RegisterScene("MenuScene", () =>
		{
			GameObject go = new GameObject("FirePatrolButton");
			button = go.AddComponent<FirePatrolButton>();
			Host.SetField(button, "observerCollider", go.AddComponent<ObserverCollider>());
			GameObject label = new GameObject("Best");
			label.transform.SetParent(go.transform, false);
			Host.SetField(button, "fireFightPoints", label.AddComponent<exSpriteFont>());
			// Kept over the load only so that the test can press it again from the level.
			Object.DontDestroyOnLoad(go);
		});
		UnitySceneManager.LoadScene("MenuScene");
		Host.Step();
		Assert.Equal("7", button.GetComponentInChildren<exSpriteFont>().text);
		// Loading the menu switches the game mode to Dubai.
		Assert.Equal(GameMode.Dubai, GameSettings.Instance.levelSettings.GameMode);

		string loaded = null;
		// Removed again after the check, so the handler does not outlive this press.
		System.Action<string> onLoaded = scene => loaded = scene;
		UnitySceneManager.LoadSceneFinished += onLoaded;
		Touch(button.GetComponent<ObserverCollider>());
		// The press hides the cross-promotion icons at once; the game scene has loaded after two
		// steps.
		Assert.False(CrossPromotion.IconsShown);
		Host.Step();
		Host.Step();
		UnitySceneManager.LoadSceneFinished -= onLoaded;
		Assert.Equal(UnitySceneManager.GameSceneName, loaded);
		Assert.True(UnitySceneManager.CurrentSceneEquals(UnitySceneManager.GameSceneName));
		Host.Step();
		LevelSettings level = GameSettings.Instance.loadedLevelSettings;
		Assert.Equal(("FireLevel_1", GameMode.Sandbox, GameDifficulty.Normal, VehicleType.Fire_truck_v2),
			(level.LevelName, level.GameMode, level.GameDifficulty, level.VehicleType));
		Assert.NotNull(Game.Vehicle);
		Assert.True(Patrol.currentPatrolPoint.IsActive);

		// FireLevel_2..5: the fire points of FireLevel_1 turned by 20 degrees a level; the first point's
		// parking spot is placed by its saved element parameters.
		for (int n = 2; n <= 5; n++)
		{
			GameObject fireLevel = Host.MakePrefab(new GameObject("FireLevel_" + n));
			for (int i = 0; i < FireLevel.FirePoints.Length; i++)
			{
				FirePatrolPoint point = FireLevel.FirePoint(fireLevel, "FirePoint" + i, Quaternion.Euler(0, 20 * (n - 1), 0) * FireLevel.FirePoints[i]);
				point.parkingSpot.localPosition = new Vector3(i == 0 ? n : 0, 0, 0);
				point.SaveElementParameters();
				point.parkingSpot.localPosition = Vector3.zero;
			}
			Host.RegisterResource("Levels/FireLevel_" + n, fireLevel);
		}

		// With multipleLevels each press picks one of FireLevel_1..5, never the one it picked last, and
		// plays that level's layout.
		button.multipleLevels = true;
		// Matches no level, so the first press cannot fail the NotEqual check.
		string last = "FireLevel_0";
		for (int i = 0; i < 8; i++)
		{
			Touch(button.GetComponent<ObserverCollider>());
			Host.Step();
			Host.Step();
			Host.Step();
			string name = GameSettings.Instance.levelSettings.LevelName;
			Assert.Matches("^FireLevel_[1-5]$", name);
			Assert.NotEqual(last, name);
			last = name;
			// The level number is the name's last digit, 1 to 5.
			int n = name[name.Length - 1] - '0';
			FirePatrolPoint[] points = Object.FindObjectsOfType<FirePatrolPoint>();
			Assert.Equal(FireLevel.FirePoints.Length, points.Length);
			foreach (FirePatrolPoint point in points)
			{
				// The point index is the last digit of "FirePoint" + i.
				int p = point.name[point.name.Length - 1] - '0';
				Assert.True(Vector3.Distance(Quaternion.Euler(0, 20 * (n - 1), 0) * FireLevel.FirePoints[p], point.transform.position) < 1e-3f);
				Assert.Equal(p == 0 && n > 1 ? n : 0, point.parkingSpot.localPosition.x);
			}
		}
	}

	[Fact]
	public void StoppingInTheZoneFightsTheFireWhileTheArrowsPointTheWay()
	{
		// Set only for the load and cleared right after.
		GameSettings.Instance.levelSettings.SceneryName = "Night_City";
		LoadLevel();
		GameSettings.Instance.levelSettings.SceneryName = "";
		ArrowLookAt[] arrows = Game.Vehicle.GetComponentsInChildren<ArrowLookAt>(true);
		FirePatrolPoint first = Patrol.currentPatrolPoint;
		Host.Run(3);
		// The outside arrow is the yellow one; it must face the fire within 3 degrees on the
		// ground plane, while the cabin arrow is hidden but turned the same way. Switching to the
		// cabin camera swaps which arrow is shown.
		Assert.Equal(Color.yellow, arrows[0].GetComponentInChildren<Renderer>().sharedMaterial.color);
		Assert.True(arrows[0].gameObject.activeSelf);
		Assert.False(arrows[1].gameObject.activeSelf);
		Vector3 way = first.transform.position - arrows[0].transform.position;
		way.y = 0;
		Assert.InRange(Vector3.Angle(arrows[0].transform.forward, way), 0f, 3f);
		Assert.Equal(arrows[0].transform.rotation, arrows[1].transform.rotation);
		CameraSettingsManager.Instance.SetCameraType(CameraType.Cabin);
		Assert.False(arrows[0].gameObject.activeSelf);
		Assert.True(arrows[1].gameObject.activeSelf);
		CameraSettingsManager.Instance.SetCameraType(CameraType.Outside);

		// The clock waits for the truck to move.
		float budget = Patrol.TimeLeft;
		Host.Run(1);
		// The clock has not run in a second of standing; moving to 90% of the way and rolling one
		// metre starts it.
		Assert.Equal(budget, Patrol.TimeLeft);
		Vector3 spot = first.parkingSpot.position;
		FireLevel.DriveTo(spot * 0.9f);
		Roll(spot);
		Assert.True(Patrol.TimeLeft < budget);

		// The zone counts the truck's colliders (no other layer), and the fight waits until the truck stands.
		WaterCannonController cannon = Game.Vehicle.GetComponent<WaterCannonController>();
		GameObject side = new GameObject("Side");
		side.layer = LayerMask.NameToLayer("Vehicle");
		side.transform.SetParent(Game.Vehicle.transform, false);
		Collider sideCollider = side.AddComponent<BoxCollider>();
		// This collider is not on the Vehicle layer, so it does not count as the truck.
		Host.TriggerEnter(Zone(first), new GameObject("Car").AddComponent<BoxCollider>());
		Assert.False(first.IsInParkingZone);
		Host.TriggerEnter(Zone(first), FireLevel.TruckCollider);
		Host.TriggerEnter(Zone(first), sideCollider);
		// The side collider enters and leaves while the truck's own collider stays inside, so the
		// zone still holds the truck.
		Host.TriggerExit(Zone(first), sideCollider);
		// Entering while still rolling puts the truck in the zone, but the cannon waits; two steps
		// standing on the spot start it.
		Roll(spot);
		Assert.True(first.IsInParkingZone);
		Assert.False(cannon.water.isPlaying);
		FireLevel.DriveTo(spot);
		Host.Step();
		Host.Step();
		Assert.True(cannon.water.isPlaying);
		Assert.False(arrows[0].gameObject.activeSelf);
		Assert.Equal("WAIT TO EXTINGUISH FIRE", MessageDisplayManager.Instance.messageText.text);

		// Fighting costs no time; after extinctionTime the point is done and the next target is set.
		float clock = Game.ElapsedTime_v2;
		// After 4.5 s the point is still active with the water already off, and one more second
		// finishes it.
		Host.Run(4.5f);
		Assert.Equal(clock, Game.ElapsedTime_v2);
		Assert.True(first.IsActive);
		Assert.False(cannon.water.isPlaying);
		Assert.False(arrows[0].gameObject.activeSelf);
		Host.Run(1);
		Assert.False(first.IsActive);
		Assert.Equal(1, Patrol.AchievedPatrolPoints);
		AudioSource audio = AudioManager.Instance.GetComponent<AudioSource>();
		Assert.True(audio.isPlaying);
		// The success sound plays once the point is done.
		Assert.Equal("Success", audio.clip.name);
		Assert.NotSame(first, Patrol.currentPatrolPoint);
		Assert.True(Patrol.currentPatrolPoint.IsActive);
		Assert.True(arrows[0].gameObject.activeSelf);
	}

	[Fact]
	public void APatrolThatWakesAfterTheLevelLoadedCatchesUp()
	{
		LoadLevel();
		ArrowLookAt arrow = Patrol.arrowPrefab;
		Object.Destroy(Patrol.gameObject);
		Host.Step();
		GameObject late = new GameObject("LatePatrol");
		late.SetActive(false);
		// The arrow prefab is set while the object is inactive, so the new patrol already has it
		// when activated; it must then pick a target at once.
		late.AddComponent<FirePatrolSystem>().arrowPrefab = arrow;
		late.SetActive(true);
		Assert.True(Patrol.currentPatrolPoint.IsActive);
	}

	[Fact]
	public void TimeBudgetAddsDistanceTimeFadingBaseTimeAndAShrinkingStartBonus()
	{
		// Remote values are set before loading, so this run uses them.
		RemotePrefsNative.Instance.SetFloat(FirePatrolSystem.key_XML_Min_Search_Distance, 155);
		RemotePrefsNative.Instance.SetFloat(FirePatrolSystem.key_XML_Max_Search_Distance, 165);
		RemotePrefsNative.Instance.SetFloat(FirePatrolSystem.key_XML_BaseAdditionalTime, 50);
		LoadLevel();
		Host.Run(1);
		// Only FirePoint1, 160 m away, is in the band: 160*1.5*0.1 + (50 - 10/500*50) + 30 bonus + its own 5.
		Assert.Equal("FirePoint1", Patrol.currentPatrolPoint.name);
		Assert.Equal(108f, Patrol.TimeLeft);
		// 108 s shown as minutes and seconds.
		Assert.Equal("1:48", Bar.elapsedTime.text);

		// No fire is 155..165 m from there: the band widens (150..215, 145..265) to FirePoint0, 219 m away
		// (310 by the x+z rule): 310*1.486*0.1 + (50 - 160/500*50) + (30 - 6) bonus + 5 + 5 = 114.
		ExtinguishAndStay();
		Host.Run(1);
		Assert.Equal("FirePoint0", Patrol.currentPatrolPoint.name);
		Assert.Equal(114f, Patrol.TimeLeft);

		// Without ManimpulateBaseAdditionalTime the whole base time is added: 24 + 50 + 30 + 5.
		RemotePrefsNative.Instance.SetInt(FirePatrolSystem.key_XML_ManimpulateBaseAdditionalTime, 0);
		FireLevel.Load();
		Host.Run(1);
		Assert.Equal(109f, Patrol.TimeLeft);
	}

	[Fact]
	public void OnlyABetterRunIsSavedAsTheBest()
	{
		string key = FirePatrolSystem.key_pref_achievedPatrolPointsBest;
		// Stored best 1; two fires make 2, shown as a new record of +1 and saved.
		PlayerPrefs.SetInt(key, 1);
		LoadLevel();
		FireLevel.PutOutCurrentFire();
		FireLevel.PutOutCurrentFire();
		DriveOffAndWaitForTheEnd();
		Assert.Equal(("2", "2", "+1", true), (Results.achievedPoints.text, Results.bestPoints.text, Results.highScoreDiff.text, Results.newRecord.activeSelf));
		Assert.Equal(2, PlayerPrefs.GetInt(key));

		FireLevel.Load();
		// A run with no fires shows 0 beside the kept best of 2, with +0 and no record, and the
		// saved best stays 2.
		DriveOffAndWaitForTheEnd();
		Assert.Equal(("0", "2", "+0", false), (Results.achievedPoints.text, Results.bestPoints.text, Results.highScoreDiff.text, Results.newRecord.activeSelf));
		Assert.Equal(2, PlayerPrefs.GetInt(key));
	}

	[Fact]
	public void WatchingTheVideoAddsBonusTimeOncePerRun()
	{
		AdNetwork.VideoAvailable = true;
		AdNetwork.NextVideoResult = AdNetwork.VideoResult.Watched;
		LoadLevel();
		DriveOffAndWaitForTheEnd();
		// Time ran out with a video available: the game pauses at timeScale 0 with the continue
		// offer, the time text turns red, and a second of stepping does not end the game.
		Assert.True(Game.IsPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(ContinueMenu, MenuManager.Instance.CurrentPopupMenu.name);
		Assert.Equal(Color.red, Bar.elapsedTime.topColor);
		Host.Run(1);
		Assert.Equal(GameState.Playing, Game.State);

		MenuManager.Instance.CurrentPopupMenu.GetComponentInChildren<Button>().Press();
		// Watching gives about 20 s, turns the text white and starts a countdown from "3"; the
		// game stays paused between 2.9 and 3.1 s and then plays on with no popup.
		Assert.InRange(Patrol.TimeLeft, 19.9f, 20f);
		Assert.Equal(Color.white, Bar.elapsedTime.topColor);
		Assert.Equal("3", MessageManager.Instance.countdownText.text);
		Host.Run(2.9f);
		Assert.True(Game.IsPaused);
		Host.Run(0.2f);
		Assert.False(Game.IsPaused);
		Assert.Null(MenuManager.Instance.CurrentPopupMenu);
		Assert.Equal(GameState.Playing, Game.State);

		// The next time the time runs out there is no offer: the patrol ends.
		while (Game.State == GameState.Playing)
		{
			Host.Step();
			Assert.False(Game.IsPaused);
		}
		Assert.Equal(GameResult.Failed, Game.Result);
	}

	[Fact]
	public void RefusingOrClosingTheOfferEndsThePatrol()
	{
		AdNetwork.VideoAvailable = true;
		AdNetwork.NextVideoResult = AdNetwork.VideoResult.Refused;
		LoadLevel();
		DriveOffAndWaitForTheEnd();
		// A refused video ends the patrol as soon as the button is pressed; in the second run,
		// closing the offer by name does the same.
		MenuManager.Instance.CurrentPopupMenu.GetComponentInChildren<Button>().Press();
		Host.Step();
		AssertPatrolEnded();

		FireLevel.Load();
		DriveOffAndWaitForTheEnd();
		Assert.True(Game.IsPaused);
		MenuManager.Instance.CloseMenu(ContinueMenu);
		Host.Step();
		AssertPatrolEnded();
	}

	/// <summary>
	/// The patrol ended with no points: unpaused, time back at 1, no popup, the end animation
	/// playing and the result Failed.
	/// </summary>
	static void AssertPatrolEnded()
	{
		Assert.False(Game.IsPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(MenuManager.Instance.CurrentPopupMenu);
		Assert.Equal(GameState.EndGameAnimation, Game.State);
		Assert.Equal(GameResult.Failed, Game.Result);
		Assert.Equal("0", Results.achievedPoints.text);
	}

	[Fact]
	public void HudShowsTimeWarningProgressScoreAndHelp()
	{
		LoadLevel();
		FirePatrolStarsBar bar = Bar;
		Assert.True(bar.firePatrolPopup.activeSelf);
		// The help popup is shown at first, and a touch on its observer hides it.
		Touch(bar.firePatrolPopupObserver);
		Assert.False(bar.firePatrolPopup.activeSelf);

		FirePatrolPoint point = Patrol.currentPatrolPoint;
		Vector3 spot = point.parkingSpot.position;
		// The truck stops 20 m short of the spot, so the clock runs down while the fire is not
		// fought.
		FireLevel.DriveTo(spot - spot.normalized * 20);
		Assert.Equal(TextUtils.TimeFormater(Patrol.TimeLeft), bar.elapsedTime.text);
		Assert.Equal(Color.white, bar.elapsedTime.topColor);
		// The loop ends once 15.4 s or less are left, where the time text must be red and the
		// warning playing.
		while (Patrol.TimeLeft > 15.4f)
		{
			Host.Step();
		}
		Assert.Equal(Color.red, bar.elapsedTime.topColor);
		Assert.True(bar.warningAnim.IsPlaying);

		// The fight clears the warning and fills the progress circle.
		FireLevel.DriveTo(spot);
		Host.TriggerEnter(Zone(point), FireLevel.TruckCollider);
		Host.Run(2);
		Assert.Equal(Color.white, bar.elapsedTime.topColor);
		Assert.True(bar.progressCircle.activeSelf);
		// After 2 s of fighting, the fill lags the patrol's progress by at most 0.05 and is past
		// 0.2.
		Assert.InRange(bar.fireProgressImage.fillAmount, Patrol.fireFightProgress - 0.05f, Patrol.fireFightProgress);
		Assert.True(bar.fireProgressImage.fillAmount > 0.2f);

		// A point: the score pops out and back, the praise stays 3 s, the circle goes.
		while (point.IsActive)
		{
			Host.Step();
		}
		Assert.Equal("1", bar.achievedPatrolPoints.text);
		Assert.Contains(bar.notifiactionText.text, new[] { "NICE!", "WELL DONE!", "JOB DONE!", "GOOD ONE!" });
		Assert.True(bar.scoreAnim.IsPlaying);
		// The score pops out and is back at zero scale after 1.2 s, while the praise stays full
		// size and the progress circle is gone; 3 s later the praise has shrunk too.
		Host.Run(1.2f);
		Assert.False(bar.scoreAnim.IsPlaying);
		Assert.Equal(Vector3.zero, bar.scoreAnim.transform.localScale);
		Assert.Equal(Vector3.one, bar.notificationAnim.transform.localScale);
		Assert.False(bar.progressCircle.activeSelf);
		Host.Run(3);
		Assert.Equal(Vector3.zero, bar.notificationAnim.transform.localScale);

		// No help once the best is 3.
		PlayerPrefs.SetInt(FirePatrolSystem.key_pref_achievedPatrolPointsBest, 3);
		FireLevel.Load();
		Assert.False(Bar.firePatrolPopup.activeSelf);
	}
}
