/*
 * Scene loading through the engine's SceneManager, with the name of the gameplay scene and an event
 * once a scene has finished loading.
 */
using System;
using UnityEngine.SceneManagement;

public static class UnitySceneManager
{
	public static event Action<string> LoadSceneFinished;

	public static string GameSceneName { get { return "GameScene"; } }

	static UnitySceneManager()
	{
		SceneManager.sceneLoaded += HandleSceneLoaded;
	}

	static void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		LoadSceneFinished?.Invoke(scene.name);
	}

	public static void LoadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}

	public static bool CurrentSceneEquals(string sceneName)
	{
		return SceneManager.GetActiveScene().name == sceneName;
	}
}
