/*
 * At start, shows the GP8 splash panel and hides the game splash panel and the GP8 text.
 */
using UnityEngine;

public class Splash : ScenesBase {
    public UIPanel panelGP8Splash;
    public UIPanel panelGameSplash;
    public UITexture textureGP8Text;

    void Start()
    {
        textureGP8Text.alpha = 0f;
        panelGP8Splash.alpha = 1f;
        panelGameSplash.alpha = 0f;
    }
}
