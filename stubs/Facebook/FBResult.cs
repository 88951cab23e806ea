// Stand-in for the Facebook SDK (sign-in service): what a call answers with.
using UnityEngine;

public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Error { get; private set; }
    public string Text { get; private set; }
    public Texture2D Texture { get; set; }
}
