// Replacement of NGUI (the UI library): a widget that shows a texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    public Texture mainTexture;
}
