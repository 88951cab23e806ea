/*
 * Loads the car list once in Awake from an instance of the "Prefabs/CarsInfo" prefab, kept under
 * this object, so Awake must run before any lookup. Cars are found by id, and upgrade values come
 * from the car's _upgradeInfo entry for the UpgradeType. Upgrade levels are stored through
 * PlayerPrefsUtility, and the stored level is used as an index into those values.
 */
using System;
using UnityEngine;

/// <summary>
/// The cars of "Prefabs/CarsInfo", and each car's upgrade levels, kept in PlayerPrefs.
/// </summary>
public class CarInfoProvider : SingletonBase<CarInfoProvider>
{
	private Car[] _cars;

	void Awake ()
	{
		GameObject prefab = Instantiate (Resources.Load ("Prefabs/CarsInfo")) as GameObject;
		prefab.transform.parent = this.transform;
		_cars = prefab.GetComponent<CarFactory> ()._cars;
	}

	public Car GetCarDetailsById (int carId)
	{
		// Array.Find returns null when no car has the id, and the name and price getters then
		// dereference that null.
		return Array.Find (_cars, p => p._id == carId);
	}

	public string GetCarName (int carId)
	{
		return GetCarDetailsById (carId)._name;
	}

	public int GetCarPrice (int carId)
	{
		return GetCarDetailsById (carId)._price;
	}

	public int GetCurrentUpgradeValue (int carId, UpgradeType type)
	{
		// An unset level reads 0. For car 3 and TopSpeed, the key is "Car3TopSpeedLevel", and the
		// result is the first value.
		return GetValues (carId, type)[GetUpgradeCurrentLevel (carId, type)];
	}

	/// <summary>
	/// The value of the next level; on the last level, the last value.
	/// </summary>
	public int GetNextCurrentUpgradeValue (int carId, UpgradeType type)
	{
		int[] values = GetValues (carId, type);
		// With 5 values at level 4, Clamp(5, 0, 4) gives 4, so the last value is returned.
		return values[Mathf.Clamp (GetUpgradeCurrentLevel (carId, type) + 1, 0, values.Length - 1)];
	}

	public int GetMaximumUpgradeValue (int carId, UpgradeType type)
	{
		int[] values = GetValues (carId, type);
		return values[values.Length - 1];
	}

	public int GetTopSpeedUpgradeCurrentLevel (int carId)
	{
		return GetUpgradeCurrentLevel (carId, UpgradeType.TopSpeed);
	}

	public int GetHandlingUpgradeCurrentLevel (int carId)
	{
		return GetUpgradeCurrentLevel (carId, UpgradeType.Handling);
	}

	public int GetShieldUpgradeCurrentLevel (int carId)
	{
		return GetUpgradeCurrentLevel (carId, UpgradeType.Shield);
	}

	public int GetNosUpgradeCurrentLevel (int carId)
	{
		return GetUpgradeCurrentLevel (carId, UpgradeType.Nos);
	}

	public void SetTopSpeedUpgradeCurrentLevel (int carId, int level)
	{
		SetUpgradeCurrentLevel (carId, UpgradeType.TopSpeed, level);
	}

	public void SetHandlingUpgradeCurrentLevel (int carId, int level)
	{
		SetUpgradeCurrentLevel (carId, UpgradeType.Handling, level);
	}

	public void SetShieldUpgradeCurrentLevel (int carId, int level)
	{
		SetUpgradeCurrentLevel (carId, UpgradeType.Shield, level);
	}

	public void SetNosUpgradeCurrentLevel (int carId, int level)
	{
		SetUpgradeCurrentLevel (carId, UpgradeType.Nos, level);
	}

	private int[] GetValues (int carId, UpgradeType type)
	{
		// The entry is taken by the enum's numeric value, so _upgradeInfo must follow
		// UpgradeType's order.
		return GetCarDetailsById (carId)._upgradeInfo[(int)type]._values;
	}

	private int GetUpgradeCurrentLevel (int carId, UpgradeType type)
	{
		return PlayerPrefsUtility.GetInt ("Car" + carId + type + "Level");
	}

	private void SetUpgradeCurrentLevel (int carId, UpgradeType type, int level)
	{
		PlayerPrefsUtility.SetInt ("Car" + carId + type + "Level", level);
	}
}
