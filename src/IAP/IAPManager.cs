/*
 * Purchasable item identifiers with fixed numbers, and a separate set of in-game item identifiers.
 * The items cover ad removal, difficulty and level unlocks, level skips and continues, extra time,
 * unlimited chances, currency packs and car unlocks at set prices. Every value is explicit, so
 * reordering names never changes an item's number.
 */
namespace IAP {
    public enum IAPItemID {
        /// <summary>
        /// Values 7 and 11 are not assigned to any item.
        /// </summary>
        iap_no_ads = 1,
        iap_level_Kids = 2,
        iap_level_Fun = 3,
        iap_level_Baby = 4,
        iap_deluxe = 5,
        iap_level_all = 6,
        iap_level_singular = 8,
        iap_skip_level = 9,
        iap_continue_level_pack_25 = 10,
        iap_more_time = 12,
        iap_unlimited_chances = 13,
        iap_unlock_all_cars = 14,
        iap_currency_pack_3k = 15,
        iap_currency_pack_10k = 16,
        iap_currency_pack_25k = 17,
        iap_currency_pack_55k = 18,
        iap_currency_pack_100k = 19,

        /// <summary>
        /// Car unlock items run from 20 to 33 in rising order of the number in each name.
        /// </summary>
        iap_unlock_car_500 = 20,
        iap_unlock_car_800 = 21,
        iap_unlock_car_2800 = 22,
        iap_unlock_car_4000 = 23,
        iap_unlock_car_5200 = 24,
        iap_unlock_car_8900 = 25,
        iap_unlock_car_12900 = 26,
        iap_unlock_car_18000 = 27,
        iap_unlock_car_25000 = 28,
        iap_unlock_car_32000 = 29,
        iap_unlock_car_40000 = 30,
        iap_unlock_car_48000 = 31,
        iap_unlock_car_56000 = 32,
        iap_unlock_car_74000 = 33,

        /// <summary>
        /// The largest currency pack comes last, at 34, rather than beside the other packs at 15 to
        /// 19.
        /// </summary>
        iap_currency_pack_300k = 34
    }

    /// <summary>
    /// GameItemID has its own numbering, so continue_level at 1 shares the number of iap_no_ads
    /// without being related to it.
    /// </summary>
    public enum GameItemID {
        continue_level = 1
    }
}
