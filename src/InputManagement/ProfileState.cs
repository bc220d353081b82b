/*
 * Two input profile states, menu and gameplay, passed to SetProfileState.
 */
namespace InputManagement {
    public enum ProfileState {
        Menu,
        Gameplay
    }
}
