/*
 * Base of every test: a fresh engine and fresh outside services, as at a new start of the game.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Settings.GameSettings.Instance.levelSettings = new Settings.LevelSettings();
		RemotePrefsNative.Instance.ResetAllValues();
		AdNetwork.VideoAvailable = false;
		AdNetwork.NextVideoResult = AdNetwork.VideoResult.Closed;
		CrossPromotion.MoreGamesAvailable = CrossPromotion.IconsAvailable = CrossPromotion.IconsShown = false;
		Leaderboards.Available = false;
		BoughtProducts().Clear();
	}

	/* The one way an item becomes paid: the test writes it into the billing stand-in's records. */
	protected static void SetBought(IAP.IAPItemID item)
	{
		BoughtProducts().Add(item.ToString());
	}

	static HashSet<string> BoughtProducts()
	{
		return (HashSet<string>)typeof(BillingStore).GetField("bought", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}
}
