/*
 * Drives the goalkeeper in a freshly built scene by placing the ball by hand, starting keeper
 * routines and advancing time with wait commands. One test has the keeper turn toward the ball,
 * half raise a hand and then catch the ball placed near its left hand. The other has it punch back
 * a fast incoming ball. Both read hand weights from the keeper's IK solver, which eases from
 * partial values back to zero once the action ends.
 */
using System.Linq;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class KeeperTests : SceneTest
{
    [Fact]
    public void KeeperLooksWaitsAndCatchesIntoTheNearerHand()
    {
        var keeper = Find<GoalkeeperView>("Goalkeeper");
        var hands = Find<FullBodyBipedIK>("Goalkeeper").solver;
        Transform ball = GameObject.Find("Ball").transform;
        // Gravity is off so the ball stays where it is put through the waits.
        Find<Rigidbody>("Ball").useGravity = false;

        ball.position = new Vector3(-4, 1.2f, -4);
        keeper.StartLookAt();
        keeper.StartWaitForBall(true);
        Run("wait 0.1");
        // The expected facing is the ball's direction seen from the origin on the ground plane:
        // (-4, 0, -4) gives a yaw of 225 degrees, compared to one decimal place.
        Assert.Equal(Quaternion.LookRotation(new Vector3(-4, 0, -4)).eulerAngles.y, keeper.transform.eulerAngles.y, 1);
        // After 0.1 s the left hand is only partly raised toward the ball.
        Assert.InRange(hands.leftHandEffector.positionWeight, 0.3f, 0.5f);

        Vector3 left = GameObject.Find("LeftHand").transform.position;
        // Placing the ball just behind the left hand makes that hand the nearer one for the catch.
        ball.position = left + new Vector3(0, 0, -0.2f);
        Run("wait 0.2");
        Assert.Equal("LeftHand", ball.parent.name);
        // The caught ball is parented to the hand and snapped to the hand position read before the
        // wait, with physics switched off and the hand weight released.
        Assert.Equal(left, ball.position);
        Assert.True(Find<Rigidbody>("Ball").isKinematic);
        Assert.Equal(0, hands.leftHandEffector.positionWeight);
        Assert.Contains("catchSound", Commands.Screen());
    }

    [Fact]
    public void KeeperPunchesTheBallBack()
    {
        var keeper = Find<GoalkeeperView>("Goalkeeper");
        var hands = Find<FullBodyBipedIK>("Goalkeeper").solver;
        var body = Find<Rigidbody>("Ball");
        body.transform.position = new Vector3(2, 1.5f, -1);
        // The ball flies toward the goal along +z at 20 units per second.
        body.velocity = new Vector3(0, 0, 20);
        keeper.StartWaitForBall(false);
        Run("wait 0.1");

        // A punch reverses the ball's z velocity, while the right hand is still mid-blend.
        Assert.True(body.velocity.z < 0);
        Assert.InRange(hands.rightHandEffector.positionWeight, 0.01f, 0.99f);
        string screen = Commands.Screen();
        Assert.Contains("punchSound", screen);
        Assert.Contains("crawdSad", screen);
        Run("wait 1");
        // One more second lets the right hand ease back fully.
        Assert.Equal(0, hands.rightHandEffector.positionWeight);
    }

    [Fact]
    public void KicksTheMatricesSaveAreNeverGoals()
    {
        // Mode 1 with all-ones save matrices, kicked at full slider strength.
        Run("APIManager.SetMatchInfo {\"mode\":1,\"saveMatrix\":\"1,1\\n1,1\",\"saveWaitMatrix\":\"1,1\\n1,1\"}", "slide Slider 1");
        // Sixteen kicks, each given 4 s to finish and reset before the next.
        for (int i = 0; i < 16; i++)
        {
            Shoot(100);
            Run("wait 4");
        }

        // The random aim offset may take a kick out of the keeper's range; every other is saved.
        var saves = Printed.Split('\n').Where(line => line.Contains("\"shouldSave\":true")).ToArray();
        // At least 4 of the 16 reports must carry shouldSave true.
        Assert.InRange(saves.Length, 4, 16);
        Assert.All(saves, kick => Assert.Contains("\"isGoal\":false", kick));
    }
}
