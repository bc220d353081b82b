/*
 * Button quality choice, where notSet is -1, beside levels 0 and 1.
 */
namespace AndroidTools {
    internal enum ButtonQualityState {
        notSet = -1,
        lowQuality = 0,
        hiQuality,
    }
}
