/*
 * Checks AdManager.IsMoreGamesAvailable once ApplicationInitialization has finished, and again on
 * each later enable.
 */
using UnityEngine;
using IAP;

public class ShowElementWithMoreGamesAvailable : MonoBehaviour
{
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
		SetState(AdManager.IsMoreGamesAvailable());
	}
	
	void SetState(bool elementState)
	{
		// stateWithMoreGames is the active state when more games are available; unavailability
		// applies its opposite.
		if (elementState)
		{
			gameObject.SetActive(stateWithMoreGames);
		}
		else
		{
			gameObject.SetActive(!stateWithMoreGames);
		}
	}
}
