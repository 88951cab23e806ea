/*
 * Maps each package to a product id and coin count and passes it to AppStore.Purchase or
 * RestorePurchases. The store's callback turns the result into a status and a coin amount, which
 * Announce logs and raises on the event. Listeners must subscribe before the purchase or the
 * answer is missed.
 */
using UnityEngine;

/// <summary>
/// The store's purchases: each pack names its product and coins and asks the app store; the
/// answer is announced with the coins to add.
/// </summary>
public static class GP8UtilityInAppStoreKit
{
	public delegate void InAppsUtilityEvent (GP8InAppPurchaseStatus status, int coinsToAdd);

	public static event InAppsUtilityEvent InAppsUtilityEventListener;

	public static void ClickedPurchaseButtonForPackageType (GP8InAppPurchasePackageType packageType)
	{
		switch (packageType)
		{
		case GP8InAppPurchasePackageType.PackageTypePlatinum:
			PurchaseCoins ("coins_platinum", 100000);
			break;
		case GP8InAppPurchasePackageType.PackageTypeGold:
			PurchaseCoins ("coins_gold", 50000);
			break;
		case GP8InAppPurchasePackageType.PackageTypeSilver:
			PurchaseCoins ("coins_silver", 25000);
			break;
		case GP8InAppPurchasePackageType.PackageTypeBronze:
			PurchaseCoins ("coins_bronze", 10000);
			break;
		case GP8InAppPurchasePackageType.PackageTypeRemoveAds:
			// Remove-ads and restore announce zero coins whether or not they succeed.
			AppStore.Purchase ("remove_ads", paid => Announce (paid ? GP8InAppPurchaseStatus.InAppPurchaseCompletedForRemoveAds : GP8InAppPurchaseStatus.InAppPurchaseFailed, 0));
			break;
		case GP8InAppPurchasePackageType.PackageTypeRestorePurchases:
			AppStore.RestorePurchases (restored => Announce (restored ? GP8InAppPurchaseStatus.InAppPurchaseRestored : GP8InAppPurchaseStatus.InAppPurchaseFailed, 0));
			break;
		}
	}

	private static void PurchaseCoins (string productId, int coins)
	{
		// Coins are announced only when the purchase was paid; a failure announces 0.
		AppStore.Purchase (productId, paid => Announce (paid ? GP8InAppPurchaseStatus.InAppPurchaseCompletedForCash : GP8InAppPurchaseStatus.InAppPurchaseFailed, paid ? coins : 0));
	}

	private static void Announce (GP8InAppPurchaseStatus status, int coins)
	{
		Debug.Log ("In-app purchase: " + status + " " + coins);
		// With no subscriber, the result is only logged.
		if (InAppsUtilityEventListener != null)
		{
			InAppsUtilityEventListener (status, coins);
		}
	}
}
