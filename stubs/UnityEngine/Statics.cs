// Stand-in for the Unity engine's static services: Time, Debug, PlayerPrefs, Resources, Application and SceneManager.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real, fixedNow;
		internal static bool inFixed;
		static float dt, udt, sdt;
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledDeltaTime => udt;
		public static float realtimeSinceStartup => (float)real;
		public static float smoothDeltaTime => sdt;
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance(float d)
		{
			frameCount++;
			udt = d;
			dt = d * timeScale;
			now += dt;
			real += d;
			sdt = frameCount == 1 ? dt : sdt + (dt - sdt) * 0.2f;
		}

		internal static void Reset()
		{
			now = real = fixedNow = 0;
			dt = udt = sdt = 0;
			frameCount = 0;
			timeScale = 1;
			fixedDeltaTime = 0.02f;
			inFixed = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => LogError(exception);
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary while the process runs; Unity stores them on disk
		/// between runs.
		/// </summary>
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	public static class Application
	{
		/// <summary>
		/// Fixed to true here; in the Unity editor it is false outside play mode.
		/// </summary>
		public static bool isPlaying => true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
		internal static void RaiseLoaded(string name) => sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single);
	}
}
