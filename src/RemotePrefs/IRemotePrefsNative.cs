/*
 * Key-value store contract with int, string and float setters and getters, each getter also having
 * an overload that takes a default value. It also has an availability flag, Synchronize and
 * ResetAllValues.
 */
namespace RemotePrefs {
    public interface IRemotePrefsNative {
        bool isAvailable { get; }

        void Synchronize();
        void ResetAllValues();

        void SetInt(string key, int value);
        void SetString(string key, string value);
        void SetFloat(string key, float value);
        int GetInt(string key);
        string GetString(string key);
        float GetFloat(string key);
        int GetInt(string key, int defaultValue);
        string GetString(string key, string defaultValue);
        float GetFloat(string key, float defaultValue);
    }
}
