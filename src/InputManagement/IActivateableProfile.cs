/*
 * Contract for an input profile that is switched on by calling Activate.
 */
namespace InputManagement {
    public interface IActivateableProfile {
        void Activate();
    }
}
