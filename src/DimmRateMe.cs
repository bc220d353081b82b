/*
 * Handlers that enable dimming on every DimmLayer for the rate-this-app open event and disable it
 * for both the fail and success events.
 */
using UnityEngine;

public class DimmRateMe : MonoBehaviour 
{
	#region Unity methods
	void Awake()
	{
		RateThisApp.OpenEvent += HandleRateThisAppOpenEvent;
		RateThisApp.FailEvent += HandleRateThisAppFailEvent;
		RateThisApp.SuccessEvent += HandleRateThisAppSuccessEvent;
	}

	void OnDestroy()
	{
		RateThisApp.OpenEvent -= HandleRateThisAppOpenEvent;
		RateThisApp.FailEvent -= HandleRateThisAppFailEvent;
		RateThisApp.SuccessEvent -= HandleRateThisAppSuccessEvent;
	}
	#endregion

	void HandleRateThisAppOpenEvent ()
	{
		DimmManager.Instance.EnableDimm (false, DimmLayer.Everything);
	}

	void HandleRateThisAppFailEvent ()
	{
		DimmManager.Instance.DisableDimm (false, DimmLayer.Everything);
	}

	void HandleRateThisAppSuccessEvent ()
	{
		DimmManager.Instance.DisableDimm (false, DimmLayer.Everything);
	}
}
