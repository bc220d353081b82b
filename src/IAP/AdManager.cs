/*
 * Whether ads are shown (not once ad removal is owned) and whether the "more games" page of the
 * cross-promotion service is available.
 */
namespace IAP
{
	public static class AdManager
	{
		public static bool ShowAdsCheck()
		{
			return !StoreManager.Instance.ItemOrDependenciesPurchaseCheck(IAPItemID.iap_no_ads, false);
		}

		public static bool IsMoreGamesAvailable()
		{
			return CrossPromotion.MoreGamesAvailable;
		}
	}
}
