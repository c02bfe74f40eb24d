/*
 * Checks the effects and sounds tied to the ball. One test follows a debug shot through its timed
 * effects. The other places the ball's Rigidbody by hand at the crossbar, the post or above the
 * grass, then reads the bounce flags on BallView and the sounds listed on screen.
 */
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void EffectsAndSoundsFollowTheShotAndSwitchOff()
    {
        GameState.debugResult = true;
        Run("slide Slider 0");
        Vector3 start = GameObject.Find("Ball").transform.position;
        Shoot(100);

        // The hit effect appears where the ball started. Applause plays by 0.7 seconds, and flares
        // and confetti exist by 1.5 seconds; all three effects are gone by 3.1 seconds.
        Assert.Equal(start, GameObject.Find("ballHit").transform.position);
        Assert.Contains("kickSound", Commands.Screen());
        Run("wait 0.7");
        Assert.Contains("crawdApplause", Commands.Screen());
        Run("wait 0.8");
        Assert.True(GameObject.Find("flaresAfterShot"));
        Assert.True(GameObject.Find("confetti"));
        Run("wait 1.6");
        Assert.False(GameObject.Find("ballHit"));
        Assert.False(GameObject.Find("flaresAfterShot"));
        Assert.False(GameObject.Find("confetti"));
    }

    [Fact]
    public void BallMarksFrameHitsAndPlaysBounceSounds()
    {
        var body = Find<Rigidbody>("Ball");
        var view = Find<BallView>("Ball");
        body.position = new Vector3(1, 2.5f, -1);
        body.velocity = new Vector3(0, 0, 10);
        Run("wait 0.2");
        Assert.True(view.crossbarBounce);
        Assert.False(view.poleBounce);
        Assert.Contains("metalBounceSound", Commands.Screen());

        // Reset clears the flags between cases. A ball sent at the post comes back with a negative
        // z velocity.
        view.Reset();
        body.position = new Vector3(3.72f, 1, -1);
        body.velocity = new Vector3(0, 0, 10);
        Run("wait 0.2");
        Assert.True(view.poleBounce);
        Assert.True(body.velocity.z < 0);

        view.Reset();
        body.position = new Vector3(0, 2, -5);
        Run("wait 1");
        Assert.Contains("grassBounceSound", Commands.Screen());
        Assert.False(view.touchedGoalGrass);
    }
}
