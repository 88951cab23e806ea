using UnityEngine;

/// <summary>
/// Holds every car; lives on the prefab "Prefabs/CarsInfo".
/// </summary>
public class CarFactory : MonoBehaviour
{
	public Car[] _cars;
}
