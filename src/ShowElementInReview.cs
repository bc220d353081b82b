/*
 * Waits for ApplicationInitialization, either at once in Awake or through InitializedEvent, then
 * runs SetState. OnEnable repeats this only after initialization.
 */
using UnityEngine;

public class ShowElementInReview : MonoBehaviour
{
	public bool stateInReview;
	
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
		SetState(ApplicationInitialization.InReview);
	}
	
	void SetState(bool elementState)
	{
		// A true input activates the object when stateInReview is true, and false applies the
		// opposite.
		if (elementState)
		{
			gameObject.SetActive (stateInReview);
		}
		else
		{
			gameObject.SetActive (!stateInReview);
		}
	}
}
