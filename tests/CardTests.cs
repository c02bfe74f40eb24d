/*
 * Checks the yellow and red card panels that can follow a kick in a challenge match. The
 * constructor turns on debugResult, opens a mode 1 match and sets the slider to 0. KickAfter then
 * sets the challenge counters on Game, takes one shot of strength 100 and waits 3.5 seconds. Each
 * test then reads the screen text, the lines printed to the host and which panels exist.
 */
using UnityEngine;
using Xunit;

public class CardTests : SceneTest
{
    public CardTests()
    {
        GameState.debugResult = true;
        Run("APIManager.SetMatchInfo {\"mode\":1}", "slide Slider 0");
    }

    /// <summary>
    /// The counters are set before the shot so that the card check after the kick sees them, and
    /// the wait comes before any panel is looked for.
    /// </summary>
    void KickAfter(int attempts, int goals, bool yellow = false)
    {
        Game.challengeAttempts = attempts;
        Game.challengeGoals = goals;
        Game.haveYellowCard = yellow;
        Shoot(100);
        Run("wait 3.5");
    }

    [Fact]
    public void YellowCardSendsTheMatchLockAndStartsTrial()
    {
        KickAfter(24, 0);

        string screen = Commands.Screen();
        Assert.Contains("CardColor: <COLOR=#ECC81C>YELLOW CARD</COLOR>", screen);
        Assert.Contains("GreenButtonText: BACK TO MATCH", screen);
        Assert.Contains("GreyButtonText: GO TO TRIAL MODE", screen);
        Assert.DoesNotContain("InputPanel", screen);

        // A click right after the panel opens sends nothing to the host; only a second click after
        // a one-second wait sends the match lock and opens trial mode.
        Run("click GreyButton");
        Assert.DoesNotContain("unityOnMatchLock", Printed);

        Run("wait 1", "click GreyButton", "wait 1.2");
        Assert.Contains("host: unityOnMatchLock", Printed);
        Assert.True(GameManager.Instance.isTrial);
        Assert.Contains("TitleText: TRIAL", Commands.Screen());
        Assert.False(GameObject.Find("CardPanel"));
    }

    [Fact]
    public void RedCardLeavesForTheLockerRoom()
    {
        KickAfter(49, 0, true);

        string screen = Commands.Screen();
        Assert.Contains("CardColor: <COLOR=#D51D1D>RED CARD</COLOR>", screen);
        Assert.Contains("GreenButtonText: GO TO TRIAL MODE", screen);
        Assert.Contains("GreyButtonText: BACK TO THE LOCKER ROOM", screen);

        Run("wait 1", "click GreyButton");
        // Once carriage returns are dropped, the match lock and the exit are printed on
        // consecutive lines, in that order.
        Assert.Contains("host: unityOnMatchLock\nhost: unityOnExit", Printed.Replace("\r", ""));
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void CardsNeedEnoughAttemptsUnderTheirRate()
    {
        // The pairs sit on each side of the thresholds. 23 attempts give no yellow card, though 24
        // do in the first test. 48 attempts after a yellow give no red card, though 49 do. 10 or
        // 14 goals at those attempt counts also give no card, and the input panel stays.
        KickAfter(23, 0);
        Assert.False(GameObject.Find("CardPanel"));
        KickAfter(24, 10);
        Assert.False(GameObject.Find("CardPanel"));
        KickAfter(48, 0, true);
        Assert.False(GameObject.Find("CardPanel"));
        KickAfter(49, 14, true);
        Assert.False(GameObject.Find("CardPanel"));
        Assert.True(GameObject.Find("InputPanel"));
    }
}
