/*
 * Device speed tiers numbered from Slow 0 to Fast 4, with None at -1, plus named feature areas
 * such as mirrors, lightmaps, traffic and video ads.
 */
namespace Performance {
    public enum DevicePerformanceClass {
        None = -1,
        Slow = 0,
        Medium_Slow = 1,
        Medium = 2,
        Medium_Fast = 3,
        Fast = 4
    }

    public enum PerformanceFunctionality {
        NONE,
        MIRRORS,
        LIGHTMAPS,
        EVERYPLAY,
        CAMERA_SETTINGS,
        QUALITY_SETTINGS,
        SKYBOX,
        TRAFFIC,
        LIGHTING,
        VIDEO_ADS,
    }
}
