// Replacement of NGUI (the UI library): a button; hosts call the handler a scene wires to it.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
