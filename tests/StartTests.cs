/*
 * Drives the game through Host.Program.Boot and Engine.Run to check startup: a plain boot ends on
 * the splash scene with landscape-only rotation, 30 fps and no sleep, and the splash fades and
 * then moves on to LoginScene without errors.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
    [Fact]
    public void SettingSceneSetsLandscapeAndLoadsIndexOne()
    {
        // Set to true first so the later assertion shows that booting itself turned portrait
        // rotation off.
        Screen.autorotateToPortrait = true;
        Host.Program.Boot();
        Engine.Run(1f);
        Assert.Equal("splash", Engine.ActiveScene);
        Assert.False(Screen.autorotateToPortrait);
        Assert.True(Screen.autorotateToLandscapeLeft);
        Assert.Equal(30, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
    }

    [Fact]
    public void SplashFadesInAndOutThenLoadsLogin()
    {
        Host.Program.Boot("splash");
        Image fade = GameObject.Find("FadeColor").GetComponent<Image>();
        Engine.Run(2.2f);
        Assert.True(fade.color.a <= 0f);
        Assert.Equal("splash", Engine.ActiveScene);
        Engine.Run(5f);
        Assert.Equal("LoginScene", Engine.ActiveScene);
        Assert.Empty(Engine.Errors);
    }
}
