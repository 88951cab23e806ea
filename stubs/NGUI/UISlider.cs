// Replacement of NGUI (the UI library): a slider with a value in 0..1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    private float _value = 1f;

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}
