/// <summary>
/// Global enumerations with no namespace, used across menus, input, vehicles, cameras, saved
/// preferences, remote settings, sounds and flight controls. Most count up from 0 in the order
/// written, so inserting a name in the middle renumbers every name after it. The enums with
/// explicit or negative values are noted below, because editing those values changes what each name
/// converts to as a number. CameraDirectionAxis puts none first, at 0, followed by the three
/// positive and then the three negative axes.
/// </summary>
public enum CameraDirectionAxis {none, Plus_X_Axis, Plus_Y_Axis, Plus_Z_Axis, Minus_X_Axis,Minus_Y_Axis,Minus_Z_Axis}
public enum CameraPanAnimationType { None, Left, Right }
public enum ColliderTypes { wheels, airPlane }
public enum DimmLayer { Background, Popup, Everything, TotalBlack, PopupCurrency }
/// <summary>
/// The explicit values make a cast to int give +1 or -1, so the sign comes straight from the name.
/// </summary>
public enum Direction : int { Increasing = 1, Decreasing = -1 }
/// <summary>
/// Linear comes first, at 0. Each curve family after it, Quad through Bounce, appears in four
/// variants in the same order: In, Out, InOut and OutIn.
/// </summary>
public enum Ease { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseOutInQuad, EaseInCubic,   EaseOutCubic, EaseInOutCubic, EaseOutInCubic, EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseOutInQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseOutInQuint, EaseInSine, EaseOutSine, EaseInOutSine, EaseOutInSine, EaseInExpo, EaseOutExpo, EaseInOutExpo,  EaseOutInExpo, EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseOutInCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseOutInElastic, EaseInBack, EaseOutBack, EaseInOutBack, EaseOutInBack, EaseInBounce, EaseOutBounce, EaseInOutBounce, EaseOutInBounce }
/// <summary>
/// Disabled is -1, below Idle at 0, and every other value is fixed explicitly, so reordering these
/// names keeps their numbers.
/// </summary>
[System.Serializable]
public enum FingerState { Disabled = -1, Idle = 0, FingerDown = 1, Ended = 2, FingerMove = 3, Canceled = 4 }
public enum FlightSimulatorTypes { casual1, casual2, pro }
public enum ForkliftCameraAnimationType { None, Left, Right }
public enum GameDifficulty { Normal, Kids, Fun, Baby }
public enum GameMode { Dubai, Sandbox }
public enum GameplayType { SinglePlayer, AsyncMultiplayer, AsyncMultiplayerTournament }
/// <summary>
/// Numbering starts at 2, so MenuScenePlayMenu is 3, GameSceneEndGameMenu 4 and MenuSceneGarageMenu
/// 5; no name has the value 0 or 1.
/// </summary>
public enum IconPlacementVariant { CommonSceneLevelsMenu = 2, MenuScenePlayMenu, GameSceneEndGameMenu,MenuSceneGarageMenu }
public enum JoystickYaxeMove { up, down, steady }
public enum LandingGearState { isShow, isHide }
public enum LevelElementCategory { None, Dubai }
public enum LevelSettingsParameters { DefaultTimeLimit }
public enum LevelState { Locked, Unlocked, Gold }
public enum LightingType { NONE, STATIC, DYNAMIC }
public enum MenuWindowType { NormalWindow, PopupWindow, IndependentWindow }
/// <summary>
/// None is -1, so Warning takes 0 and Star takes 1.
/// </summary>
public enum MessageIcon { None = -1, Warning, Star }
public enum ModelPivotType { PivotLAileron, PivotRAileron, PivotRudder, PivotStabilator, }
public enum OffscreenPlacement { Top, Right, Bottom, Left }
/// <summary>
/// PrefNames, PrefNamesEditor and PrefNamesInt are separate enums, so equal numbers across them
/// mean nothing; Default is 0 in both PrefNames and PrefNamesInt.
/// </summary>
public enum PrefNames { Default, CameraPosition, GridSize, SteeringSensitivity, LevelName, Sound, Music, CameraYaw, CameraPitch, CameraHeight, CameraDistance, LastCarSettingsName, AllLevelUnlockedThisVersion, AlwaysSkipVideoAdQuestion, LastRateMeDate }
public enum PrefNamesEditor { GameSettings }
public enum PrefNamesInt { Default, GameMode, GameDifficulty, PenalizeCollisions, GearBoxState, ManualGearBox, CameraSetting, CarType, CameraType, WasHelpOpened, DisableAds, RunsCount, DoneVIP, AutoLoadCarSettings, StarCount, CrashCountSincePopup, CrashCountSinceAd, RetryCountSinceModePopup, WasPromptDisplayed, WasCrossPromoDisplayed, SteeringHand, SteeringType, RateMeCompleted, CrashCountSinceAdPopup, UseAdPopupInterval, BannerAdvertIconInterval, OutOfTimeCountSincePopup, OutOfTimeCountSinceAd, WasMenuSkipped, FirstModeSelectLogged, WasCloudInfoDisplayed, IsTwitterFollowed, IsFacebookLiked, EndGameBuyNextVehiclePopupSkippedCount, WasRatePopupDisplayed, WasAppRated }
public enum Radar3DObjectType { NONE, PLAYER, ENEMY, TARGET }
/// <summary>
/// The list carries on over two lines as a single enum, and each name takes its position as its
/// value.
/// </summary>
public enum RemoteParamName { MODE_POPUP_INTERVAL, GAME_PROTECTION_POPUP_INTERVAL, CRASH_AD_POPUP_INTERVAL, END_GAME_AD_INTERVAL, DISABLE_CONFIG_GESTURE, ENABLE_FPS, PERFORMANCE_CLASS_REDEFINE, DISABLE_CURRENCY_CRASH_POPUP, VIDEO_AD_ITEM_COUNT_, AD_ICON_BANNER_REPLACE_INTERVAL, STARTING_CURRENCY_COUNT, MORE_TIME_IAP_INCREASE, CONTINUE_TIME_INCREASE, PM_INTERACTIVE_ICON_KILL, GAME_CONFIG_TIME_LIMIT_MULTIPLAYER, CRASH_CONTINUE_TIME_BONUS, FIRST_START_MENUS_SKIP, GAME_MODE_BUTTONS_ORDER, ENABLE_TIME_REWIND, RATE_THIS_APP_FROM_BACKGROUND_INTERVAL, DISPLAY_BUILD_INFO, ENABLE_DEFAULT_BACKGROUND_BEHAVIOUR, POPUP_TIME_LIMIT, CASHPLAY_MIN_CRASH_PENALTY, FREE_DRIVE_AUTO_ADVERT_INTERVAL,
VIDEO_AD_CURRENCY_REWARD, REWARD_FACEBOOK, REWARD_TWITTER, REWARD_RATE_ME, END_GAME_BUY_NEXT_VEHICLE_POPUP_INTERVAL, ENABLE_VARIANTS, SET_GAME_VARIANT, SET_COMMON_VARIANT, SET_MENU_VARIANT, FORCE_FREEROAM_UNLOCK, VEHICLE_COUNT_TO_UNLOCK_FREEROAM }
/// <summary>
/// None is pinned at 999, far above the eight positions numbered 0 to 7.
/// </summary>
public enum ScreenEdgePosition { TopLeft, TopRight, BottomLeft, BottomRight, Top, Bottom, Left, Right, None = 999 }
public enum Sound { Default, Button, Proximity, Star1, Star2, Star3, Star4, Fail, Highscore, Unlock, EngineStart, EngineStop, Bong, Lowscore, MineExplode, Vroom, Success }
public enum SteeringHand { Right, Left }
public enum TextDisplayMode { Default, Uppercase, Lowercase }
/// <summary>
/// Unitialized is -1, Free 0, Hooked 1 and Released 2, while Busy jumps to 9.
/// </summary>
public enum TowedObjectState { Unitialized = -1, Free, Hooked, Released, Busy = 9 }
/// <summary>
/// Explicit values leave 5 and 10 unassigned: Garbage_v3 is 6, so RenaultConcept is 7, and
/// PoliceHummer is 11, so Street_Cleaning_Truck ends at 18. New names must not shift these numbers.
/// </summary>
public enum VehicleType : int { CAT660, Concept4x4, DeliveryTruck, Fire_truck, FordGT2005, Garbage_v3 = 6, RenaultConcept, StreetSweeper1, StreetSweeper2, PoliceHummer = 11, Ferrari488GTB_Ghost , Ferrari488GTB_Ghost_slow, Fire_truck_v2, Lamborghini_Police, Tow_Truck, Garbage_Truck_new, Street_Cleaning_Truck }
/// <summary>
/// This separate enum restarts at 0, so its Lamborghini_Police equals the number of
/// VehicleType.CAT660, not 15; matching it to VehicleType must go by name.
/// </summary>
public enum VehicleTypeBlocked { Lamborghini_Police}
public enum SceneType { menu, game, common }
public enum SteeringType { buttons, tilt }
public enum SteeringSetupName { Car, Boat, Jet, Boat2, Helicopter, Car_Handbrake , Airplane}
public enum WheelPos { FRONT_LEFT, FRONT_RIGHT, REAR_LEFT, REAR_RIGHT }
