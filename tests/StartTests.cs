/*
 * Checks the scene right after it is built. The first output is the unityOnReady host call, with
 * trial title, zero scores, the slider at 0.5 and the ball and touch icon at the same screen
 * point. The back button and the Escape key each print unityOnExit and request a quit.
 */
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void WakesInTrialAndTellsTheHost()
    {
        string screen = Commands.Screen();

        Assert.StartsWith("host: unityOnReady", Printed);
        Assert.Contains("TitleText: TRIAL", screen);
        Assert.Contains("TrialScore: 0 SHOTS     GOALS: <color=#7BF61E>0</color>     MISSED: <color=#E35064>0</color>", screen);
        Assert.Contains("Percentage: 0%", screen);
        Assert.Contains("SliderValue: 0.5", screen);
        Vector3 ball = OnScreen(GameObject.Find("Ball").transform.position);
        // F0 rounds both positions to whole pixels before comparing.
        Assert.Contains(Format("Ball at {0:F0} {1:F0}", ball.x, ball.y), screen);
        Assert.Contains(Format("TouchIcon at {0:F0} {1:F0}", ball.x, ball.y), screen);
    }

    [Fact]
    public void BackButtonAndEscapeExit()
    {
        Run("click BackButton");
        // Carriage returns are stripped so the check works with either line ending.
        Assert.EndsWith("host: unityOnExit\n", Printed.Replace("\r", ""));
        Assert.True(Application.quitRequested);

        // The scene is rebuilt so the Escape path starts over in the same test.
        Scene.Build();
        Run("key Escape");
        Assert.Contains("host: unityOnExit", Printed);
        Assert.True(Application.quitRequested);
    }
}
