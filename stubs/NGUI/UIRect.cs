// Replacement of NGUI (the UI library), written from the game's calls: the base of widgets and
// panels, with an alpha. Not NGUI's code.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}
