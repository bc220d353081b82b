/*
 * Shows or hides its game object depending on AdManager.ShowAdsCheck, with stateWithAds as the
 * active state when that check is true. It checks in Awake, after app initialization, on every
 * enable and after any successful purchase.
 */
using UnityEngine;
using IAP;

public class ShowElementWithAds : MonoBehaviour
{
	public bool stateWithAds = false;

	void Awake()
	{
		StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
		
		if (ApplicationInitialization.IsInitialized)
		{
			Init();
		}
		else
		{
			SetState(AdManager.ShowAdsCheck());
			ApplicationInitialization.InitializedEvent += Init;
		}
	}

	void OnEnable()
	{
		SetState(AdManager.ShowAdsCheck());
	}

	void OnDestroy()
	{
		if (StoreManager.Instance != null)
		{
			StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
		}
		
		ApplicationInitialization.InitializedEvent -= Init;
	}
	
	void Init()
	{
		ApplicationInitialization.InitializedEvent -= Init;
		
		SetState(AdManager.ShowAdsCheck());
	}
	
	void SetState(bool inAppState)
	{
		if (inAppState)
		{
			gameObject.SetActive( stateWithAds);
		}
		else
		{
			gameObject.SetActive(!stateWithAds);
		}
	}

	/// <summary>
	/// Any purchase triggers a fresh check, whatever item was bought.
	/// </summary>
	void HandleStoreManagerInstanceInAppPurchuaseSuccess (string itemID)
	{
		SetState(AdManager.ShowAdsCheck());
	}
}
