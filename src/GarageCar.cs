/*
 * Serializable record pairing a car GameObject with its camera-target GameObject and a long-car
 * flag.
 */
using System;
using UnityEngine;
[Serializable]
public class GarageCar
{
    public GameObject _carObject;
    public GameObject _cameraTargetForCar;
    public bool isLongCar;
}
