// Replacement of NGUI (the UI library): an atlas sprite.
public class UISprite : UIBasicSprite
{
    public string spriteName;
}
