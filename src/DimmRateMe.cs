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
	}

	void OnDestroy()
	{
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
