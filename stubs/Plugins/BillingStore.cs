// Stand-in for the platform's in-app billing store (the app store's purchase service). It answers
// unpaid: its records hold no bought product (only a test may put one there), and a purchase request
// only completes for a product so recorded, as if the player paid for it.
using System;
using System.Collections.Generic;

public static class BillingStore
{
	static readonly HashSet<string> bought = new HashSet<string>();

	public static bool IsBought(string productId)
	{
		return bought.Contains(productId);
	}

	/// <summary>
	/// Asks the store to buy a product; the answer says whether the payment went through.
	/// </summary>
	public static void Purchase(string productId, Action<bool> completed)
	{
		completed(IsBought(productId));
	}
}
