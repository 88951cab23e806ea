// Replacement of NGUI (the UI library): a sprite with a fill amount in 0..1 (bars, dials).
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    private float _fillAmount = 1f;

    public float fillAmount
    {
        get { return _fillAmount; }
        set { _fillAmount = Mathf.Clamp01(value); }
    }
}
