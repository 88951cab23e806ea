// Replacement of NGUI (the UI library): a text label.
public class UILabel : UIWidget
{
    public string text = string.Empty;
}
