/// <summary>
/// What a purchase came to, as the store kit reports it.
/// </summary>
public enum GP8InAppPurchaseStatus
{
	InAppPurchaseCompletedForCash,
	InAppPurchaseCompletedForRemoveAds,
	InAppPurchaseRestored,
	InAppPurchaseFailed
}
