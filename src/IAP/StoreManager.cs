/*
 * The game's store: which IAP items are owned, stars and consumable game items. An item is owned
 * when the billing store reports it bought, when it was unlocked with stars, or when an item that
 * covers it is owned. Stars and game items are counted in PlayerPrefs. Purchases go to the billing
 * store; a paid purchase hands out what a pack holds and raises InAppPurchuaseSuccess.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IAP
{
	public class StoreManager
	{
		public static StoreManager Instance { get; } = new StoreManager();

		public event Action<GameItemID> GameItemPurchased;
		public event Action<GameItemID> GameItemUsed;
		public event Action<string> InAppPurchuaseSuccess;
		public event Action<IAPItemID> ItemUnlockedWithStars;

		const string carPrefix = "iap_unlock_car_";

		// The items each item covers: owning the key also unlocks every item in its list.
		static readonly Dictionary<IAPItemID, IAPItemID[]> covers = new Dictionary<IAPItemID, IAPItemID[]>
		{
			{ IAPItemID.iap_deluxe, new[] { IAPItemID.iap_no_ads, IAPItemID.iap_level_all, IAPItemID.iap_unlock_all_cars } },
			{ IAPItemID.iap_level_all, new[] { IAPItemID.iap_level_Kids, IAPItemID.iap_level_Fun } },
			{ IAPItemID.iap_unlock_all_cars, Array.FindAll((IAPItemID[])Enum.GetValues(typeof(IAPItemID)), id => id.ToString().StartsWith(carPrefix)) },
		};

		// Stars that each currency pack adds.
		static readonly Dictionary<IAPItemID, int> starPacks = new Dictionary<IAPItemID, int>
		{
			{ IAPItemID.iap_currency_pack_3k, 3000 },
			{ IAPItemID.iap_currency_pack_10k, 10000 },
			{ IAPItemID.iap_currency_pack_25k, 25000 },
			{ IAPItemID.iap_currency_pack_55k, 55000 },
			{ IAPItemID.iap_currency_pack_100k, 100000 },
			{ IAPItemID.iap_currency_pack_300k, 300000 },
		};

		static readonly string starKey = PrefNamesInt.StarCount.ToString();

		public int GetCurencyStarCount()
		{
			return PlayerPrefs.GetInt(starKey, 0);
		}

		public int GetGameItemCount(GameItemID item)
		{
			return PlayerPrefs.GetInt("GameItem_" + item, 0);
		}

		/// <summary>
		/// A car unlock costs the number of stars in its name; every other item returns -1, not for
		/// stars.
		/// </summary>
		public int GetRequiredStarCount(IAPItemID item)
		{
			string name = item.ToString();
			return name.StartsWith(carPrefix) ? int.Parse(name.Substring(carPrefix.Length)) : -1;
		}

		/// <summary>
		/// True when owning coveringItem also unlocks item, directly or through an item it covers.
		/// </summary>
		public bool ItemDependencyCheck(IAPItemID item, IAPItemID coveringItem)
		{
			IAPItemID[] covered;
			if (covers.TryGetValue(coveringItem, out covered))
			{
				foreach (IAPItemID coveredItem in covered)
				{
					if (coveredItem == item || ItemDependencyCheck(item, coveredItem))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The owned check; xmlControlled does not change it.
		/// </summary>
		public bool ItemOrDependenciesPurchaseCheck(IAPItemID item, bool xmlControlled)
		{
			foreach (IAPItemID owned in Enum.GetValues(typeof(IAPItemID)))
			{
				if ((owned == item || ItemDependencyCheck(item, owned)) && IsOwned(owned))
				{
					return true;
				}
			}
			return false;
		}

		bool IsOwned(IAPItemID item)
		{
			return BillingStore.IsBought(item.ToString()) || PlayerPrefs.GetInt("StarUnlock_" + item, 0) == 1;
		}

		/// <summary>
		/// Asks the billing store to buy the item. When it is paid, a pack's stars or game items are
		/// added and InAppPurchuaseSuccess is raised with the item's name.
		/// </summary>
		public void Purchase(IAPItemID item)
		{
			BillingStore.Purchase(item.ToString(), paid =>
			{
				if (!paid)
				{
					return;
				}

				int stars;
				if (starPacks.TryGetValue(item, out stars))
				{
					PlayerPrefs.SetInt(starKey, GetCurencyStarCount() + stars);
				}
				if (item == IAPItemID.iap_continue_level_pack_25)
				{
					AddGameItem(GameItemID.continue_level, 25);
				}

				InAppPurchuaseSuccess?.Invoke(item.ToString());
			});
		}

		/// <summary>
		/// Pays the item's star cost and keeps it unlocked. False when the item is not for stars, is
		/// already owned or the stars are too few.
		/// </summary>
		public bool UnlockWithStars(IAPItemID item)
		{
			int cost = GetRequiredStarCount(item);
			if (cost < 0 || GetCurencyStarCount() < cost || ItemOrDependenciesPurchaseCheck(item, false))
			{
				return false;
			}

			PlayerPrefs.SetInt(starKey, GetCurencyStarCount() - cost);
			PlayerPrefs.SetInt("StarUnlock_" + item, 1);
			ItemUnlockedWithStars?.Invoke(item);
			return true;
		}

		void AddGameItem(GameItemID item, int count)
		{
			PlayerPrefs.SetInt("GameItem_" + item, GetGameItemCount(item) + count);
			GameItemPurchased?.Invoke(item);
		}

		/// <summary>
		/// Uses one of a game item; false when none is held.
		/// </summary>
		public bool UseGameItem(GameItemID item)
		{
			int count = GetGameItemCount(item);
			if (count == 0)
			{
				return false;
			}

			PlayerPrefs.SetInt("GameItem_" + item, count - 1);
			GameItemUsed?.Invoke(item);
			return true;
		}
	}
}
