// Replacement of NGUI (the UI library): a panel whose alpha fades all it holds.
using UnityEngine;

public class UIPanel : UIRect
{
    private float _alpha = 1f;

    public override float alpha
    {
        get { return _alpha; }
        set { _alpha = Mathf.Clamp01(value); }
    }
}
