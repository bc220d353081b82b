/*
 * Tests for menu and shop elements that show, hide or restyle themselves from purchases, star
 * currency, career progress, outside services, the loaded scene, the camera type, the menu stack
 * and the GUI camera's size. Make sets each component's fields before its Awake and OnEnable run,
 * as a scene would. Initialize adds ApplicationInitialization and runs one frame, and several
 * tests check state on both sides of it. A purchase takes two steps: SetBought records the item
 * with the billing store, then StoreManager.Purchase announces it, after which live elements check
 * their state again.
 */
using System;
using System.Reflection;
using IAP;
using ParkingGame.Cameras;
using ParkingGame.GameConfiguration;
using ParkingGame.Gameplay;
using ParkingGame.Scoring;
using Performance;
using Settings;
using UnityEngine;
using Xunit;
using CameraType = ParkingGame.Cameras.CameraType;

public class MenuAndShopTests : GameTest
{
	/* Builds the component on an inactive object, sets its fields, then activates it (Awake/OnEnable), as a scene would. */
	static T Make<T>(string name, Action<T> setup = null) where T : MonoBehaviour
	{
		GameObject go = new GameObject(name);
		// The object starts inactive so that Awake and OnEnable do not run with default fields.
		// Activating it at the end runs them with the values from setup.
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(true);
		return c;
	}

	static void Initialize()
	{
		new GameObject("App").AddComponent<ApplicationInitialization>();
		// One frame lets the start-up object run its first-frame work.
		Host.Step();
	}

	/// <summary>
	/// Reads only the object's own active flag, not whether its parents are active.
	/// </summary>
	static bool On(Component c) => c.gameObject.activeSelf;

	[Fact]
	public void ShopElementsTakeTheirStateBeforeAndAfterInitializationAndOnPurchases()
	{
		ShowElementWithAds ads = Make<ShowElementWithAds>("AdBanner", e => e.stateWithAds = true);
		ShowElementWithIAP kids = Make<ShowElementWithIAP>("KidsLevels", e => { e.itemID = IAPItemID.iap_level_Kids; e.stateWithIAP = true; });
		Material grey = new Material();
		ShopButtonStateChangeWithIAP button = Make<ShopButtonStateChangeWithIAP>("BuyCar", e =>
		{
			e.gameObject.AddComponent<BoxCollider>();
			e.gameObject.AddComponent<MeshRenderer>();
			e.itemID = IAPItemID.iap_unlock_car_500;
			e.materialDisabled = grey;
			// With an empty renderer list, the disabled material is expected to land on the
			// object's own MeshRenderer, as the assertion after the deluxe purchase checks.
			e.renderers = new Renderer[0];
		});
		// Shown only once the player holds at least 25 continues. The count reads 0 after
		// start-up, so the element is hidden there.
		ShowElementWithGameItemCount continues = Make<ShowElementWithGameItemCount>("Continues", e => { e.itemID = GameItemID.continue_level; e.requiredCount = 25; });

		// Before start-up: the store's answer (nothing paid); the item count is not asked yet.
		Assert.True(On(ads));
		Assert.False(On(kids));
		Assert.True(On(button));
		Assert.True(button.GetComponent<Collider>().enabled);
		Assert.True(On(continues));

		// Start-up checks again: iap_level_all, bought meanwhile, covers the Kids levels.
		SetBought(IAPItemID.iap_level_all);
		Initialize();
		Assert.True(On(kids));
		Assert.True(On(ads));
		Assert.False(On(continues));
		// An element created after start-up takes its state at once; iap_level_all also covers the
		// Fun levels.
		Assert.True(On(Make<ShowElementWithIAP>("FunLevels", e => { e.itemID = IAPItemID.iap_level_Fun; e.stateWithIAP = true; })));

		// Buying the deluxe pack turns ads off and covers every car (through iap_unlock_all_cars).
		SetBought(IAPItemID.iap_deluxe);
		StoreManager.Instance.Purchase(IAPItemID.iap_deluxe);
		Assert.False(On(ads));
		Assert.False(AdManager.ShowAdsCheck());
		Assert.False(button.GetComponent<Collider>().enabled);
		Assert.Same(grey, button.GetComponent<Renderer>().sharedMaterial);

		SetBought(IAPItemID.iap_continue_level_pack_25);
		StoreManager.Instance.Purchase(IAPItemID.iap_continue_level_pack_25);
		// The 25-continue pack brings the count to 25, exactly the requirement. Using one drops it
		// to 24, which hides the element again.
		Assert.True(On(continues));
		Assert.True(StoreManager.Instance.UseGameItem(GameItemID.continue_level));
		Assert.False(On(continues));
	}

	[Fact]
	public void StarsCountOnlyForItemsWithACostAndCoveredItemsDoNotOwnTheirCover()
	{
		Initialize();
		SetBought(IAPItemID.iap_level_Kids);
		PlayerPrefs.SetInt(PrefNamesInt.StarCount.ToString(), 500);
		// Each element is a ShowElementWithIAPAndStars, so it is shown when its item is owned or
		// can be paid with stars.
		Func<IAPItemID, ShowElementWithIAP> element = id => Make<ShowElementWithIAPAndStars>(id.ToString(), e => { e.itemID = id; e.stateWithIAP = true; });
		ShowElementWithIAP car500 = element(IAPItemID.iap_unlock_car_500), car800 = element(IAPItemID.iap_unlock_car_800);
		ShowElementWithIAP fun = element(IAPItemID.iap_level_Fun), all = element(IAPItemID.iap_level_all);

		// With 500 stars, the 500-star car can be afforded but the 800-star car cannot.
		Assert.True(On(car500));
		Assert.False(On(car800));
		Assert.False(On(fun)); // cost -1: not for stars, whatever the player holds
		Assert.False(On(all)); // Kids bought does not own the item covering it
		Assert.False(StoreManager.Instance.UnlockWithStars(IAPItemID.iap_level_Fun));

		int stars = 500;
		foreach (var pack in new[] { (IAPItemID.iap_currency_pack_3k, 3000), (IAPItemID.iap_currency_pack_10k, 10000), (IAPItemID.iap_currency_pack_25k, 25000),
			(IAPItemID.iap_currency_pack_55k, 55000), (IAPItemID.iap_currency_pack_100k, 100000), (IAPItemID.iap_currency_pack_300k, 300000) })
		{
			SetBought(pack.Item1);
			StoreManager.Instance.Purchase(pack.Item1);
			// Running totals: 3500, 13500, 38500, 93500, 193500 and 493500 stars.
			Assert.Equal(stars += pack.Item2, StoreManager.Instance.GetCurencyStarCount());
		}
		Assert.True(StoreManager.Instance.UnlockWithStars(IAPItemID.iap_unlock_car_800));
		Assert.True(On(car800));
		Assert.True(On(car500)); // every element checks its own item again
		Assert.False(StoreManager.Instance.UnlockWithStars(IAPItemID.iap_unlock_car_800)); // owned: no second payment
		// A single unlock of the 800-star car leaves 493500 - 800 = 492700.
		Assert.Equal(stars - 800, StoreManager.Instance.GetCurencyStarCount());
	}

	[Fact]
	public void CareerCompletedLookFollowsCompletedLevelsPurchasesAndPerformance()
	{
		Initialize();
		Material normal = new Material(), disabled = new Material();
		Func<GameMode, ShowElementWithCarrerCompleted> element = mode => Make<ShowElementWithCarrerCompleted>(mode.ToString(), e =>
		{
			e.gameObject.AddComponent<MeshRenderer>();
			e.gameMode = mode;
			e.itemID = IAPItemID.iap_level_all;
			// Medium is the lowest device class at which the element changes its material.
			e.performanceClass = DevicePerformanceClass.Medium;
			e.normalMaterial = normal;
			e.dissabledMaterial = disabled;
		});
		DevicePerformance.Instance.PerformanceClass = DevicePerformanceClass.Slow;
		ShowElementWithCarrerCompleted dubai = element(GameMode.Dubai), sandbox = element(GameMode.Sandbox);
		// On a Slow device the renderer is left untouched, so its material is still null.
		Assert.Null(dubai.GetComponent<Renderer>().sharedMaterial); // slow device: left as it is

		DevicePerformance.Instance.PerformanceClass = DevicePerformanceClass.Fast;
		// Raising the device class restyles the element at once, with no re-enable needed.
		Assert.Same(disabled, dubai.GetComponent<Renderer>().sharedMaterial);

		GameModeConfig config = GameConfigDataManager.Instance.GetModeConfig(GameMode.Dubai);
		foreach (string level in config.LevelNames)
		{
			// Every Dubai level is saved as completed, with a time of 30, under the vehicle its
			// config names.
			LevelScoreDataManager.Instance.SaveLevelCompleted(new LevelSettings { GameMode = GameMode.Dubai, VehicleType = config.LevelsConfig[level].VehicleType, LevelName = level }, 30f);
		}
		// Toggling the object reruns OnEnable, which is where completion is checked again.
		dubai.gameObject.SetActive(false);
		dubai.gameObject.SetActive(true);
		Assert.Same(normal, dubai.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(disabled, sandbox.GetComponent<Renderer>().sharedMaterial);

		// An unrelated purchase keeps each look.
		SetBought(IAPItemID.iap_currency_pack_3k);
		StoreManager.Instance.Purchase(IAPItemID.iap_currency_pack_3k);
		Assert.Same(normal, dubai.GetComponent<Renderer>().sharedMaterial);
		Assert.Same(disabled, sandbox.GetComponent<Renderer>().sharedMaterial);

		SetBought(IAPItemID.iap_deluxe);
		StoreManager.Instance.Purchase(IAPItemID.iap_deluxe);
		// The deluxe purchase turns Sandbox to the normal look even though none of its levels were
		// completed.
		Assert.Same(normal, sandbox.GetComponent<Renderer>().sharedMaterial);
	}

	[Fact]
	public void ServiceElementsWaitForInitializationThenFollowTheServices()
	{
		CrossPromotion.MoreGamesAvailable = CrossPromotion.IconsAvailable = Leaderboards.Available = true;
		RemotePrefsNative.Instance.SetInt(RemoteParamName.SET_MENU_VARIANT.ToString(), (int)AdIconScreenVariant.VariantB);
		RemotePrefsNative.Instance.SetInt(ApplicationInitialization.key_InReview, 1);
		Component moreGames = Make<ShowElementWithMoreGamesAvailable>("MoreGames");
		Component iconsA = Make<ShowElementWithAdIconsAvailable>("IconsA", e => e.adScreenVariant = AdIconScreenVariant.VariantA);
		Component iconsB = Make<ShowElementWithAdIconsAvailable>("IconsB", e => e.adScreenVariant = AdIconScreenVariant.VariantB);
		Component gameCenter = Make<ShowElementWithGameCenterAvailable>("GameCenter", e => e.stateWithGameCenter = false);
		Component review = Make<ShowElementInReview>("ReviewHidden");
		// Before start-up every service element keeps its default shown state, whatever the
		// services report.
		Assert.All(new[] { moreGames, iconsA, iconsB, gameCenter, review }, c => Assert.True(On(c)));

		Initialize();
		Assert.True(On(moreGames));
		// Remote prefs selected VariantB, so only the VariantB icons element stays shown.
		Assert.False(On(iconsA));
		Assert.True(On(iconsB));
		// stateWithGameCenter is false and leaderboards are available, so this element hides
		// itself.
		Assert.False(On(gameCenter));
		// The in-review remote value is 1, which hides the review element.
		Assert.False(On(review));

		gameCenter.gameObject.SetActive(true);
		// Re-enabling by hand does not hold: OnEnable checks again and hides the object.
		Assert.False(On(gameCenter));
		CrossPromotion.IconsAvailable = false;
		iconsB.gameObject.SetActive(false);
		// Each toggle reruns OnEnable, so the changed service flag takes effect.
		iconsB.gameObject.SetActive(true);
		Assert.False(On(iconsB));
		CrossPromotion.MoreGamesAvailable = false;
		moreGames.gameObject.SetActive(false);
		moreGames.gameObject.SetActive(true);
		Assert.False(On(moreGames));
	}

	[Fact]
	public void SceneCameraAndComingSoonElements()
	{
		HideElementInCabin hud = null;
		Host.RegisterScene("MenuScene", () => { });
		Host.RegisterScene(UnitySceneManager.GameSceneName, () =>
		{
			new GameObject("Cameras").AddComponent<CameraSettingsManager>();
			hud = new GameObject("Hud").AddComponent<HideElementInCabin>();
		});
		UnitySceneManager.LoadScene("MenuScene");
		ShowElementOnScene gameOnly = Make<ShowElementOnScene>("GameOnly", e => { e.sceneName = UnitySceneManager.GameSceneName; e.stateOnScene = true; });
		// Kept across scene loads, so the element can react when the game scene replaces the menu
		// scene.
		UnityEngine.Object.DontDestroyOnLoad(gameOnly.gameObject);
		ComingSoonButtonDisabler comingSoon = Make<ComingSoonButtonDisabler>("ComingSoon");
		Host.Step();
		Assert.False(On(gameOnly));
		// In the menu scene the game-only element hides, and so does the coming-soon button after
		// the first frame.
		Assert.False(On(comingSoon));

		UnitySceneManager.LoadScene(UnitySceneManager.GameSceneName);
		Assert.True(On(gameOnly));
		CameraSettingsManager.Instance.SetCameraType(CameraType.Cabin);
		// The cabin camera hides the HUD element; the outside camera shows it again.
		Assert.False(On(hud));
		CameraSettingsManager.Instance.SetCameraType(CameraType.Outside);
		Assert.True(On(hud));

		// The helper: the level after Dubai's first is Level_2, driven with the CAT660.
		GameSettings.Instance.levelSettings = new LevelSettings { GameMode = GameMode.Dubai, LevelName = "Level_1" };
		new GameObject("Game").AddComponent<GameManager>();
		// The method is private and takes no arguments, so it is looked up by name and invoked on
		// the live component.
		MethodInfo next = typeof(ComingSoonButtonDisabler).GetMethod("nextLevelVechicleType", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(VehicleType.CAT660, next.Invoke(comingSoon, null));
	}

	[Fact]
	public void MenuElementsFollowMenusAndPopups()
	{
		MenuManager menus = new GameObject("Menus").AddComponent<MenuManager>();
		foreach (var w in new[] { ("MainMenu", MenuWindowType.NormalWindow), ("Shop", MenuWindowType.NormalWindow), ("RatePopup", MenuWindowType.PopupWindow), ("ConfirmPopup", MenuWindowType.PopupWindow) })
		{
			GameObject go = new GameObject(w.Item1);
			go.transform.parent = menus.transform;
			go.SetActive(false);
			go.AddComponent<MenuWindow>().windowType = w.Item2;
		}
		GameObject playButton = new GameObject("PlayButton");
		// With objectToEnable set, the holder switches the play button rather than itself.
		Make<ShowElementOnMenu>("PlayHolder", e => { e.menuNames = new[] { "MainMenu" }; e.objectToEnable = playButton; });
		ShowElementOnMenu shopTitle = Make<ShowElementOnMenu>("ShopTitle", e => e.menuNames = new[] { "Shop" });
		// ignorePopUpMenus is false, so popups count for this element, and GameObjectAnimation
		// shows and hides it by scaling.
		ShowElementOnMenu rateIcon = Make<ShowElementOnMenu>("RateIcon", e => { e.menuNames = new[] { "RatePopup" }; e.ignorePopUpMenus = false; e.gameObject.AddComponent<GameObjectAnimation>(); });
		// Runs 0.6 s of animation before reading the x scale: 0 means hidden, 1 means shown.
		Func<float> rateScale = () => { Host.Run(0.6f); return rateIcon.transform.localScale.x; };
		menus.OpenMenu("MainMenu", false);
		// The play button is switched off by hand so that the first sync can be seen turning it
		// back on.
		playButton.SetActive(false);

		// First sync once the GUI camera is loaded (PlacementManager starts last).
		GameObject gui = new GameObject("GuiCamera");
		gui.AddComponent<Camera>();
		gui.AddComponent<PlacementManager>();
		Host.Step();
		Assert.True(playButton.activeSelf);
		Assert.False(On(shopTitle));
		Assert.Equal(0f, rateScale());

		menus.OpenMenu("RatePopup", false);
		Assert.True(playButton.activeSelf); // popups ignored
		Assert.Equal(1f, rateScale());
		menus.OpenMenu("ConfirmPopup", false);
		// With ConfirmPopup on top, the icon meant for RatePopup shrinks. Only the topmost popup
		// counts.
		Assert.Equal(0f, rateScale());
		menus.CloseMenu("ConfirmPopup"); // the popup beneath is listed again
		Assert.Equal(1f, rateScale());

		menus.OpenMenu("Shop", false);
		// A normal window replaces the main menu, which hides the play button and the rate icon
		// and shows the Shop title.
		Assert.False(playButton.activeSelf);
		Assert.True(On(shopTitle));
		Assert.Equal(0f, rateScale());
	}

	[Fact]
	public void StretchComponentsSizeThemselvesToTheGuiCameraPerAxis()
	{
		// Camera: orthographic size 5, aspect 2, so the world width is 20 and the height 10.
		GameObject bg = new GameObject("Background", typeof(MeshRenderer));
		bg.transform.localScale = new Vector3(10, 1, 1);
		bg.AddComponent<StretchBackgroundToScreen>();
		exSpriteBorder border = new GameObject("Border").AddComponent<exSpriteBorder>();
		StretchBorderToScreen sb = border.gameObject.AddComponent<StretchBorderToScreen>();
		sb.margin = new Vector2(1, 1);
		sb.axisY = false;

		GameObject gui = new GameObject("GuiCamera");
		Camera cam = gui.AddComponent<Camera>();
		cam.orthographic = true;
		cam.aspect = 2;
		// PlacementManager is added after the background and border but before the box and
		// collider, so the single Step must size components made on either side of it.
		gui.AddComponent<PlacementManager>();

		BoxCollider box = new GameObject("Box").AddComponent<BoxCollider>();
		StretchBoxColliderToScreen sbc = box.gameObject.AddComponent<StretchBoxColliderToScreen>();
		sbc.margin = new Vector2(1, 0.5f);
		sbc.axisX = false;
		BoxCollider col = new GameObject("Collider").AddComponent<BoxCollider>();
		col.gameObject.AddComponent<StretchColliderToScreen>();
		GameObject scaled = new GameObject("Scaled", typeof(MeshRenderer));
		scaled.transform.localScale = new Vector3(2, 4, 1);
		scaled.AddComponent<StretchScaleToScreen>().margin = new Vector2(1, 0);
		Host.Step();

		Assert.Equal(new Vector3(2, 2, 1), bg.transform.localScale);
		Assert.Equal(180f, border.width);
		Assert.Equal(1f, border.height);
		// The margin is taken off both sides: with a 0.5 margin, y becomes 10 - 2 * 0.5 = 9, while
		// axisX = false keeps x at 1.
		Assert.Equal(new Vector3(1, 9, 1), box.size);
		Assert.Equal(new Vector3(20, 5, 1), col.size);
		// x is 20 - 2 * 1 = 18 for a margin of 1.
		Assert.Equal(new Vector3(18, 5, 1), scaled.transform.localScale);
	}

	[Fact]
	public void RateDialogDimsEverythingWhileOpen()
	{
		DimmManager dimm = new GameObject("Dimm").AddComponent<DimmManager>();
		DimmRateMe rateMe = new GameObject("RateMe").AddComponent<DimmRateMe>();
		// While a DimmRateMe exists, showing the rate dialog dims every layer, and either answer
		// lifts the dimming.
		RateThisApp.Show();
		Assert.True(dimm.IsDimmed(DimmLayer.Everything));
		RateThisApp.Answer(false);
		Assert.False(dimm.IsDimmed(DimmLayer.Everything));
		RateThisApp.Show();
		RateThisApp.Answer(true);
		Assert.False(dimm.IsDimmed(DimmLayer.Everything));

		UnityEngine.Object.Destroy(rateMe.gameObject);
		// Destroy takes effect at the end of the frame, so the Step is needed before the dialog
		// stops dimming.
		Host.Step();
		RateThisApp.Show();
		Assert.False(dimm.IsDimmed(DimmLayer.Everything));
	}
}
