/*
 * Disables a shop button's collider and greys its renderers according to whether an IAP item, or
 * one it depends on, is owned. Awake deactivates the object until a check shows it again; it checks
 * once before app initialization and again after it. A matching purchase updates the button.
 */
using UnityEngine;
using IAP;

public class ShopButtonStateChangeWithIAP : MonoBehaviour
{
	public IAPItemID itemID;
	public bool stateWithIAP = false;
	
	public Material materialDisabled;
	public Renderer[] renderers;

	public bool xmlControlled = false;
	void Awake()
	{
		gameObject.SetActive(false);
		StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
		// An empty inspector array is replaced with the renderers on this object.
		if (renderers != null && renderers.Length == 0)
			renderers = GetComponents<Renderer> ();
		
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
		
		SetState(StoreCheck());
	}

	void SetState(bool inAppState)
	{
		gameObject.SetActive(true);
		// Owned: the collider is enabled only when stateWithIAP is true, otherwise
		// materialDisabled is applied; not owned is the mirror image. Example: stateWithIAP false
		// and not owned keeps the button clickable; after purchase it loses its collider and greys
		// out.
		if (inAppState)
		{
			GetComponent<Collider>().enabled = stateWithIAP;
			if (!stateWithIAP) 
			{
				for (int i = 0; i < renderers.Length; i++) 
				{
					if (renderers [i] != null)
						renderers [i].sharedMaterial = materialDisabled;
				}
			}
		}
		else
		{
			GetComponent<Collider>().enabled = !stateWithIAP;
			if (stateWithIAP) 
			{
				for (int i = 0; i < renderers.Length; i++) 
				{
					if (renderers [i] != null)
						renderers [i].sharedMaterial = materialDisabled;
				}
			}
		}
	}

	protected virtual bool StoreCheck()
	{
		return StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID, xmlControlled);
	}

	void HandleStoreManagerInstanceInAppPurchuaseSuccess (string purchasedID)
	{
		// A purchase counts if its ID equals this item's name, or names an item this one depends
		// on. Enum.Parse throws for an ID that is no IAPItemID name, and non-matching purchases
		// change nothing.
		bool state = itemID.ToString() == purchasedID;
		if (!state)
		{
			IAPItemID item = (IAPItemID)System.Enum.Parse (typeof(IAPItemID), purchasedID);
			state = StoreManager.Instance.ItemDependencyCheck (itemID, item);
		}
		
		if (state)
		{
			SetState (state);
		}
	}
}
