/*
 * Which input sources are accepted: all, controller only or touch only.
 */
namespace InputManagement {
    public enum InputMode {
        Everything,
        ControllerOnly,
        TouchOnly,
    }
}
