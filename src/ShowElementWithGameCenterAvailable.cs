/*
 * Activates its game object from LeaderboardManager.IsLeaderboardsAvailable once
 * ApplicationInitialization has finished, through Awake or InitializedEvent, and checks again on
 * every enable after that.
 */
using UnityEngine;
using ParkingGame;

public class ShowElementWithGameCenterAvailable : MonoBehaviour
{
	public bool stateWithGameCenter = true;
	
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
		SetState(LeaderboardManager.Instance.IsLeaderboardsAvailable());
	}
	
	void SetState(bool elementState)
	{
		// stateWithGameCenter is the active state when leaderboards are available; unavailability
		// applies its opposite.
		if (elementState)
		{
			gameObject.SetActive(stateWithGameCenter);
		}
		else
		{
			gameObject.SetActive(!stateWithGameCenter);
		}
	}
}
