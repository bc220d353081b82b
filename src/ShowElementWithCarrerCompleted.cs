/*
 * Swaps this object's renderer material between normalMaterial and dissabledMaterial. The choice
 * depends on whether every level of gameMode is completed or an IAP item is owned, and on device
 * performance. The check runs in Awake, after app initialization, on each enable, on performance
 * class changes and after purchases.
 */
using UnityEngine;
using System.Collections.Generic;
using ParkingGame;
using ParkingGame.Scoring;
using Performance;
using IAP;

public class ShowElementWithCarrerCompleted : MonoBehaviour
{
	public IAPItemID itemID;
	public bool stateWithIAP = false;

	public GameMode gameMode;

	public bool xmlControlled = false;

	List<LevelScoreData> CurrentModeScoreData = null;

	public Material dissabledMaterial;
	public Material normalMaterial;
	
	public DevicePerformanceClass performanceClass;
	
	#region Unity methods
	protected void Awake()
	{
		StoreManager.Instance.InAppPurchuaseSuccess += HandleStoreManagerInstanceInAppPurchuaseSuccess;
		
		DevicePerformance.Instance.PerformanceClassChanged += HandlePerformanceClassChanged;
		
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

	void HandlePerformanceClassChanged ()
	{
		SetState(StoreCheck());
	}

	protected void OnEnable()
	{
		SetState(StoreCheck());
	}

	protected void OnDestroy()
	{
		if (StoreManager.Instance != null)
		{
			StoreManager.Instance.InAppPurchuaseSuccess -= HandleStoreManagerInstanceInAppPurchuaseSuccess;
		}
		
		ApplicationInitialization.InitializedEvent -= Init;
		
		DevicePerformance.Instance.PerformanceClassChanged -= HandlePerformanceClassChanged;
	}
	#endregion
	void Init()
	{
		ApplicationInitialization.InitializedEvent -= Init;
		
		SetState(StoreCheck());
	}
	
	protected void SetState(bool inAppState)
	{
		if (inAppState)
		{
			gameObject.GetComponent<Renderer>().material = normalMaterial;
		}
		else if ((DevicePerformance.Instance.PerformanceClass) > performanceClass)
		{
			gameObject.GetComponent<Renderer>().material = dissabledMaterial;
		}
	}

	protected bool StoreCheck()
	{
		CurrentModeScoreData = LevelScoreDataManager.Instance.LoadModeScores(gameMode, GameDifficulty.Normal, VehicleType.CAT660);
		bool state = true;
		// Scores come from Normal difficulty and CAT660. One NOT_COMPLETED level fails the check
		// and an empty list passes; the purchase check runs only when a level is incomplete.
		for (int i = 0; i < CurrentModeScoreData.Count; i++)
		{
			if (CurrentModeScoreData[i].LevelState == LevelScoreData.ScoreState.NOT_COMPLETED)
			{
				state = false;
			}
		}
		return (state || StoreManager.Instance.ItemOrDependenciesPurchaseCheck(itemID, xmlControlled));
	}

	void HandleStoreManagerInstanceInAppPurchuaseSuccess (string purchasedID)
	{
		bool state = itemID.ToString() == purchasedID;
		if (!state)
		{
			IAPItemID item = (IAPItemID)System.Enum.Parse (typeof(IAPItemID), purchasedID);
			state = StoreManager.Instance.ItemDependencyCheck (itemID, item);
		}
		
		// A non-matching purchase checks the career and the store again.
		SetState (state || StoreCheck ());
	}
}
