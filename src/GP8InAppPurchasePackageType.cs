/// <summary>
/// The store's products.
/// </summary>
public enum GP8InAppPurchasePackageType
{
	PackageTypePlatinum,
	PackageTypeGold,
	PackageTypeSilver,
	PackageTypeBronze,
	PackageTypeRemoveAds,
	PackageTypeRestorePurchases
}
