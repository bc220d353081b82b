/*
 * Read-only snapshot of one controller: two sticks, each with a click, a d-pad, four action
 * buttons, triggers, bumpers and a command button, all reported as floats. Separate bool flags
 * cover the action and command buttons, and SetProfileState switches the device between menu and
 * gameplay profiles.
 */
namespace InputManagement {
    public interface IInputDevice {
        string Name { get; }

        float LeftStickX { get; }
        float LeftStickY { get; }
        float LeftStickButton { get; }

        float RightStickX { get; }
        float RightStickY { get; }
        float RightStickButton { get; }

        float DPadX { get; }
        float DPadY { get; }

        float Action1 { get; }
        float Action2 { get; }
        float Action3 { get; }
        float Action4 { get; }

        /// <summary>
        /// Each action is exposed twice, as a float level above and as these bool WasPressed flags.
        /// </summary>
        bool Action1WasPressed { get; }
        bool Action2WasPressed { get; }
        bool Action3WasPressed { get; }
        bool Action4WasPressed { get; }

        float LeftTrigger { get; }
        float RightTrigger { get; }
        float LeftBumper { get; }
        float RightBumper { get; }

        float Command { get; }
        bool CommandWasPressed { get; }

        void SetProfileState(ProfileState profileState);
    }
}
