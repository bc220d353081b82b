// Stand-in for the native remote-prefs store (server-side key-value configuration). The values are
// local: the host sets them with the setters, as the server would, and the getters answer from them.
using System.Collections.Generic;
using System.Globalization;
using RemotePrefs;

public class RemotePrefsNative : IRemotePrefsNative
{
	public static readonly RemotePrefsNative Instance = new RemotePrefsNative();

	readonly Dictionary<string, string> values = new Dictionary<string, string>();

	public bool isAvailable { get; } = true;

	/// <summary>
	/// The values are already local, so there is nothing to fetch.
	/// </summary>
	public void Synchronize()
	{
	}

	public void ResetAllValues()
	{
		values.Clear();
	}

	public void SetInt(string key, int value)
	{
		values[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public void SetString(string key, string value)
	{
		values[key] = value;
	}

	public void SetFloat(string key, float value)
	{
		values[key] = value.ToString(CultureInfo.InvariantCulture);
	}

	public int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	public string GetString(string key)
	{
		return GetString(key, "");
	}

	public float GetFloat(string key)
	{
		return GetFloat(key, 0f);
	}

	public int GetInt(string key, int defaultValue)
	{
		string value;
		return values.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
	}

	public string GetString(string key, string defaultValue)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : defaultValue;
	}

	public float GetFloat(string key, float defaultValue)
	{
		string value;
		return values.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
	}
}
