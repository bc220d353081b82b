/*
 * Sets its game object active to stateOnScene while the current scene is sceneName, and to the
 * opposite elsewhere. It checks at Start and again after each finished scene load.
 */
using UnityEngine;

public class ShowElementOnScene : MonoBehaviour
{
	public string sceneName;
	public bool stateOnScene;
	
	#region Unity methods
	void Start()
	{
		UnitySceneManager.LoadSceneFinished += HandleLoadSceneFinished;
		SetState();
	}

	void OnDestroy()
	{
		UnitySceneManager.LoadSceneFinished -= HandleLoadSceneFinished;
	}

	void HandleLoadSceneFinished (string obj)
	{
		SetState();
	}
	#endregion
	
	void SetState()
	{
		if (UnitySceneManager.CurrentSceneEquals(sceneName))
		{
			gameObject.SetActive (stateOnScene);
		}
		else
		{
			gameObject.SetActive (!stateOnScene);
		}
	}
}
