/*
 * Activates its game object according to whether an IAP item or one of its dependencies is owned,
 * with stateWithIAP as the active state when owned. The state is set in Awake, after app
 * initialization, on every enable and after matching purchases. Awake, OnDestroy and StoreCheck
 * are virtual so subclasses can add events and conditions.
 */
using UnityEngine;
using IAP;

public class ShowElementWithIAP : MonoBehaviour
{
	public IAPItemID itemID;
	public bool stateWithIAP = false;

	public bool xmlControlled = false;

	protected virtual void Awake()
	{
		StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;

		if (ApplicationInitialization.IsInitialized)
		{
			Init();
		}
		else
		{
			SetState(StoreCheck());
			ApplicationInitialization.InitializedEvent += Init;
		}
	}

	protected void OnEnable()
	{
		SetState(StoreCheck());
	}

	protected virtual void OnDestroy()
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
		
		SetState(StoreCheck());
	}
	
	protected void SetState(bool inAppState)
	{
		if (inAppState)
		{
			gameObject.SetActive( stateWithIAP);
		}
		else
		{
			gameObject.SetActive(!stateWithIAP);
		}
	}

	protected virtual bool StoreCheck()
	{
		return StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID, xmlControlled);
	}

	void HandleStoreManagerInstanceInAppPurchuaseSuccess (string purchasedID)
	{
		bool state = itemID.ToString() == purchasedID;
		if (!state)
		{
			IAPItemID item = (IAPItemID)System.Enum.Parse (typeof(IAPItemID), purchasedID);
			state = StoreManager.Instance.ItemDependencyCheck (itemID, item);
		}

		// A matching purchase only ever sets the owned state; other purchases leave the object
		// unchanged.
		if (state)
		{
			SetState (true);
		}
	}
}
