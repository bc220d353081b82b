/*
 * Shows or hides its game object by whether at least requiredCount of a game item is held. It
 * checks again after initialization, on enable, and whenever that item is bought or used.
 */
using UnityEngine;
using IAP;

public class ShowElementWithGameItemCount : MonoBehaviour
{
	public IAP.GameItemID itemID;
	
	public int requiredCount = 1;
	
	public bool stateWithRequiredCount = true;
	
	#region Unity methods
	void Awake()
	{
		StoreManager.Instance.GameItemPurchased += HandleGameItemCountChange;
		StoreManager.Instance.GameItemUsed += HandleGameItemCountChange;
		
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
		
		StoreManager.Instance.GameItemPurchased -= HandleGameItemCountChange;
		StoreManager.Instance.GameItemUsed -= HandleGameItemCountChange;
	}
	#endregion
	
	void Init()
	{
		ApplicationInitialization.InitializedEvent -= Init;
		
		SetState();
	}
	
	void HandleGameItemCountChange(IAP.GameItemID itemID)
	{
		// The parameter shadows the field, so this.itemID is the configured item, and events for
		// other items are ignored.
		if(itemID == this.itemID)
		{
			SetState();
		}
	}
	
	void SetState()
	{
		// Example: requiredCount 1 and a count of 0 give false, so the object takes
		// !stateWithRequiredCount.
		SetState(IAP.StoreManager.Instance.GetGameItemCount(itemID) >= requiredCount);
	}
	
	void SetState(bool elementState)
	{
		if (elementState)
		{
			gameObject.SetActive (stateWithRequiredCount);
		}
		else
		{
			gameObject.SetActive (!stateWithRequiredCount);
		}
	}
}
