/*
 * Checks scene flow outside races: the splash waits three seconds before leaving, its first step
 * shows only the studio panel, and a scene transition passes through the loading scene on one step
 * and reaches the scene named in NEXT_SCENE_TO_LOAD on the next.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ScenesTests : EngineTest
{
    [Fact]
    public void SplashLoadsItsNextSceneAfterThreeSeconds()
    {
        // The splash type is found as the one type with a private instance LoadNextLevel; Single
        // throws if there is none or more than one.
        Type splash = typeof(Splash).Assembly.GetTypes().Single(t =>
            t.GetMethod("LoadNextLevel", BindingFlags.Instance | BindingFlags.NonPublic) != null);
        Application.LoadLevel("Splash");
        new GameObject("Splash").AddComponent(splash);

        // At 2.95 s the splash is still loaded; 0.1 s later a different, non-empty scene has
        // replaced it.
        EngineLoop.Run(2.95f);
        Assert.Equal("Splash", Application.loadedLevelName);

        EngineLoop.Run(0.1f);
        Assert.NotEqual("Splash", Application.loadedLevelName);
        Assert.NotEqual(string.Empty, Application.loadedLevelName);
    }

    [Fact]
    public void SplashStartShowsOnlyTheStudioPanel()
    {
        Splash splash = Make<Splash>();
        splash.panelGP8Splash = Make<UIPanel>();
        splash.panelGameSplash = Make<UIPanel>();
        splash.textureGP8Text = Make<UITexture>();
        splash.panelGP8Splash.alpha = 0f;

        EngineLoop.Step(1f / 60f);

        Assert.Equal(1f, splash.panelGP8Splash.alpha);
        Assert.Equal(0f, splash.panelGameSplash.alpha);
        Assert.Equal(0f, splash.textureGP8Text.alpha);
    }

    [Fact]
    public void SceneTransitionGoesThroughTheLoadingSceneToTheNextScene()
    {
        // The handler adds the loading component only when the loading scene loads, so that
        // scene's own step can move on to the next scene.
        EngineLoop.SceneLoaded += scene =>
        {
            if (scene == "LoadingScene")
            {
                Make<LoadingScene>();
            }
        };
        Constants.NEXT_SCENE_TO_LOAD = "Track";
        Make<SceneTransition>();

        EngineLoop.Step(1f / 60f);
        Assert.Equal("LoadingScene", Application.loadedLevelName);

        EngineLoop.Step(1f / 60f);
        Assert.Equal("Track", Application.loadedLevelName);
    }
}
