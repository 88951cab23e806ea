/// <summary>
/// A car as the garage sells it: Serializable so CarFactory's prefab holds the list.
/// </summary>
[System.Serializable]
public class Car
{
	public int _id;
	public string _name;
	public int _price;
	public string _prefabName;
	public string _bodyMaterialName;
	/// <summary>
	/// One entry per UpgradeType, in its order.
	/// </summary>
	public Upgrades[] _upgradeInfo;
}
