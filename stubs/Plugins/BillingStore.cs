// Stand-in for the platform's in-app billing store (the app store's purchase service). It answers
// unpaid: no product is bought unless a test marks it bought with SetBought, and a purchase request
// only completes for a product so marked, as if the player paid for it.
using System;
using System.Collections.Generic;

public static class BillingStore
{
	static readonly HashSet<string> bought = new HashSet<string>();

	/// <summary>
	/// For tests only: what the store's own records say about a product.
	/// </summary>
	public static void SetBought(string productId, bool isBought)
	{
		if (isBought)
		{
			bought.Add(productId);
		}
		else
		{
			bought.Remove(productId);
		}
	}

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
