/*
 * Extends the IAP check so that holding at least the required number of stars also counts as
 * owned. It checks again when StoreManager reports an item unlocked with stars.
 */
using UnityEngine;
using IAP;

public class ShowElementWithIAPAndStars : ShowElementWithIAP
{
	protected override void Awake()
	{
		StoreManager.Instance.ItemUnlockedWithStars += HandleItemUnlockedWithStars;
		
		base.Awake();
	}

	protected override void OnDestroy()
	{
		if (StoreManager.Instance != null)
		{
			StoreManager.Instance.ItemUnlockedWithStars -= HandleItemUnlockedWithStars;
		}

		base.OnDestroy();
	}

	void HandleItemUnlockedWithStars (IAPItemID item)
	{
		bool state = item == itemID;
		if (!state)
		{
			state = StoreManager.Instance.ItemDependencyCheck (itemID, item);
		}

		SetState (state || StoreCheck ());
	}

	protected override bool StoreCheck()
	{
		int starCost = StoreManager.Instance.GetRequiredStarCount(itemID);
		
		// A negative cost skips the star comparison. Example: a cost of 30 with 30 stars gives
		// true.
		if(starCost >= 0)
		{
			return base.StoreCheck() || !(StoreManager.Instance.GetCurencyStarCount()<starCost);
		}
		return base.StoreCheck();
	}
}
