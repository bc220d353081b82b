// Stand-in for the Unity engine's static services: Time, Debug, PlayerPrefs, Resources, Application, Screen and SceneManager.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real, fixedNow, levelStart;
		internal static bool inFixed;
		static float dt, udt, sdt;
		public static float time => (float)(inFixed ? fixedNow : now);
		public static float deltaTime => inFixed ? fixedDeltaTime : dt;
		public static float unscaledDeltaTime => udt;
		public static float unscaledTime => (float)real;
		public static float realtimeSinceStartup => (float)real;
		public static float smoothDeltaTime => sdt;
		public static float fixedTime => (float)fixedNow;
		public static float timeSinceLevelLoad => (float)(now - levelStart);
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
			now = real = fixedNow = levelStart = 0;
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
		public static void Log(object message, Object context) => Log(message);
		public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
		public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
		public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
		public static void LogException(Exception exception) => LogError(exception);
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) && o ? o : null;
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o = Load(path);
			if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
			return systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
	}

	public static class Application
	{
		public static bool isEditor => false;
		public static bool isPlaying => true;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1280;
		public static int height { get; private set; } = 720;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex => Engine.sceneOrder.IndexOf(name);
		public bool isLoaded => name == Engine.activeScene;
		public bool IsValid() => !string.IsNullOrEmpty(name);
	}

	public static class SceneManager
	{
		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static int sceneCountInBuildSettings => Engine.sceneOrder.Count;
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive, null);
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(Engine.sceneOrder[sceneBuildIndex], mode);
		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive, op);
			return op;
		}
		internal static void RaiseLoaded(string name, bool additive) => sceneLoaded?.Invoke(new Scene { name = name }, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
	}
}
