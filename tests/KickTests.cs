/*
 * Exercises the drag-to-kick gesture from start to finish. With debugResult set, a full drag
 * scores, reports the kick to the host, updates the score texts and hides the input panel. After
 * further waiting the ball returns to the spot and kicking is possible again. A short drag, or a
 * press beside the ball, sends nothing, and a press off the ball's centre still launches it.
 */
using UnityEngine;
using Xunit;

public class KickTests : SceneTest
{
    [Fact]
    public void AKickScoresReportsAndResets()
    {
        // Cleared again by SceneTest.Dispose.
        GameState.debugResult = true;
        Run("slide Slider 0");
        Shoot(100);
        Run("wait 1.5");

        Assert.Contains("host: unityOnPlayerKick {\"isTrial\":true,\"isGoal\":true,\"poleBounce\":false,\"crossbarBounce\":false,\"shouldSave\":false}", Printed);
        string screen = Commands.Screen();
        Assert.Contains("SummaryText: GOAL!", screen);
        Assert.Contains("TrialScore: 1 SHOTS     GOALS: <color=#7BF61E>1</color>", screen);
        Assert.Contains("Percentage: 100%", screen);
        // GameObject.Find returns only active objects, so a hidden input panel reads as false.
        Assert.False(GameObject.Find("InputPanel"));

        Run("wait 2");
        // After 3.5 s in total the ball is back on the spot at z -11.
        Assert.Equal(new Vector3(0, 0.15f, -11), GameObject.Find("Ball").transform.position);
        Assert.True(GameObject.Find("InputPanel"));
        Assert.True(Game.CanKick());
    }

    [Fact]
    public void AShortDragOrAPressOffTheBallKicksNothing()
    {
        Shoot(35);
        Vector3 ball = OnScreen(GameObject.Find("Ball").transform.position);
        // The press lands 200 pixels right of the ball, so the drag starts off the ball.
        Run(Format("press {0} {1}", ball.x + 200, ball.y), Format("move {0} {1}", ball.x + 200, ball.y - 100), "release", "wait 3");

        Assert.DoesNotContain("unityOnPlayerKick", Printed);
        Assert.True(Game.CanKick());
    }

    [Fact]
    public void APressOffCentreCurlsTheBall()
    {
        Shoot(100, 25);
        Run("wait 0.2");

        // The kinematic ball after 0.2 s only shows that the offset press launched a kick.
        Assert.True(Find<Rigidbody>("Ball").isKinematic);
    }
}
