/*
 * Remote configuration parameters: the value the remote-prefs store holds for the key, or the
 * given default when the store has none or is not available. Booleans are held as ints, 0 false.
 */
using RemotePrefs;

public static class PluginManagerUtil
{
	static readonly IRemotePrefsNative remotePrefs = RemotePrefsNative.Instance;

	public static int GetRemoteParameterInt(string key, int defaultValue)
	{
		return remotePrefs.isAvailable ? remotePrefs.GetInt(key, defaultValue) : defaultValue;
	}

	public static float GetRemoteParameterFloat(string key, float defaultValue)
	{
		return remotePrefs.isAvailable ? remotePrefs.GetFloat(key, defaultValue) : defaultValue;
	}

	public static bool GetRemoteParamBool(string key, bool defaultValue)
	{
		return GetRemoteParameterInt(key, defaultValue ? 1 : 0) != 0;
	}
}
