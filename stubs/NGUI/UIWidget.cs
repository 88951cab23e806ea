// Replacement of NGUI (the UI library): a widget with a colour, its alpha the colour's alpha.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}
