/*
 * Updates its game object once ApplicationInitialization has finished, either at once in Awake or
 * through InitializedEvent, and again on each enable after that.
 */
using UnityEngine;

public class ShowElementWithAdIconsAvailable : MonoBehaviour
{
	public AdIconScreenVariant adScreenVariant;
	public bool stateWithMoreGames = true;
	
	#region Unity methods
	void Awake()
	{
		if (ApplicationInitialization.IsInitialized)
		{
			Init();
		}
		else
		{
			ApplicationInitialization.InitializedEvent += Init;
		}
	}

	void OnEnable()
	{
		if (ApplicationInitialization.IsInitialized)
		{
			SetState();
		}
	}

	void OnDestroy()
	{
		ApplicationInitialization.InitializedEvent -= Init;
	}
	#endregion
	void Init()
	{
		ApplicationInitialization.InitializedEvent -= Init;
		SetState();
	}
	
	void SetState()
	{
		// Both conditions must hold; && skips the screen variant check when no icons are
		// available.
		SetState(AdvertIconManager.Instance.IconsAvailable() && AdvertIconManager.Instance.ScreenVariantMatch(adScreenVariant));
	}
	
	void SetState(bool elementState)
	{
		gameObject.SetActive(elementState == stateWithMoreGames);
	}
}
