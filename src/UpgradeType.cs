/// <summary>
/// The upgradable stats, in the order of a car's _upgradeInfo.
/// </summary>
public enum UpgradeType
{
	TopSpeed,
	Handling,
	Shield,
	Nos
}
