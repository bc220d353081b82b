/*
 * Apple device models with fixed numeric codes, from Undefined 0 to iPadPro2 32.
 */
namespace Performance {
    public enum iOSDeviceType {
        Undefined = 0,
        iPhone1G = 1,
        iPhone3G = 2,
        iPhone3GS = 3,
        iPhone4 = 4,
        iPhone4S = 5,
        iPhone5 = 6,
        iPhone5S = 7,
        iPod1 = 8,
        iPod2 = 9,
        iPod3 = 10,
        iPod4 = 11,
        iPod5 = 12,
        iPad1 = 13,
        iPad2 = 14,
        iPad3 = 15,
        iPad4 = 16,
        iPadAir = 17,
        iPadMini = 18,
        iPadMiniRetina = 19,
        /// <summary>
        /// The numbers do not follow model order; for example, iPadMiniRetina2 is 26 and comes
        /// after iPadMiniRetina3 at 22. Comparing values therefore does not rank devices.
        /// </summary>
        iPhone6 = 20,
        iPhone6plus = 21,
        iPadMiniRetina3 = 22,
        iPadPro = 23,
        iPadAir2 = 24,
        iPod6 = 25,
        iPadMiniRetina2 = 26,
        iPhone5SE = 27,
        iPhone7 = 28,
        iPhone7plus = 29,
        iPad5thGen = 30,
        iPhone8 = 31,
        iPadPro2 = 32
    }
}
