using UnityEngine;

/// <summary>
/// Base of the scripts that drive a whole scene (the splash, the garage).
/// </summary>
public class ScenesBase : MonoBehaviour
{
}
