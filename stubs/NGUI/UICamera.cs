// Replacement of NGUI (the UI library): the camera that takes UI input.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
