/*
 * Checks game rules through three helpers. Message cancels the summary panel and shows a made-up
 * ShootResult to read back its headline. KickJson optionally sets match matrices, sets the slider,
 * kicks and returns only the output printed during that kick. MeanOffset samples the private
 * FindRandomOffset by reflection. The summary asserts depend on their order, because the goal
 * streak carries over from one Show to the next.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    static string Message(SummaryPanel panel, bool goal, float x = 0, float y = 1, bool crossbar = false, bool pole = false)
    {
        // Cancel resets the panel but not the streak, which keeps counting across calls.
        panel.Cancel();
        panel.Show(new ShootResult { touchedGoalGrass = goal, target = new Vector3(x, y, 0), crossbarBounce = crossbar, poleBounce = pole });
        return GameObject.Find("SummaryText").GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void SummaryNamesTheShotAndTheStreak()
    {
        var panel = GameUI.Instance.summaryPanel;

        // With both flags set, the crossbar headline wins over the post.
        Assert.Equal("CROSSBAR!", Message(panel, false, crossbar: true, pole: true));
        Assert.Equal("OFF THE POST!", Message(panel, false, pole: true));
        // At y 2.6, x 3.5 still counts as sky high while 3.6 is a plain miss.
        Assert.Equal("SKY HIGH!", Message(panel, false, 3.5f, 2.6f));
        Assert.Equal("MISSED!", Message(panel, false, 3.6f, 2.6f));
        Assert.Equal("TOP CORNER!", Message(panel, true, -2.3f, 1.7f));
        Assert.Equal("GOAL!", Message(panel, true));
        // The third goal in a row is named; the fourth gets a plain GOAL! and the fifth and sixth
        // are named again.
        Assert.Equal("3 IN A ROW!", Message(panel, true));
        Assert.Equal("GOAL!", Message(panel, true));
        Assert.Equal("5 IN A ROW!", Message(panel, true));
        Assert.Equal("6 IN A ROW!", Message(panel, true));
        Assert.Equal("MISSED!", Message(panel, false));
        // Switching the language to nb changes the headline text.
        GameManager.Instance.language = "nb";
        Assert.Equal("TVERRLIGGER INN!", Message(panel, true, crossbar: true));

        // Showing again without Cancel leaves the previous headline in place.
        panel.Show(new ShootResult { touchedGoalGrass = true });
        Assert.Equal("TVERRLIGGER INN!", GameObject.Find("SummaryText").GetComponent<UnityEngine.UI.Text>().text);
    }

    string KickJson(string matrices, float strength)
    {
        if (matrices != null)
        {
            Run("APIManager.SetMatchInfo {\"mode\":0" + matrices + "}");
        }
        Run(Format("slide Slider {0}", strength));
        // Remembering the length lets the caller see only this kick's output.
        int before = Printed.Length;
        Shoot(100);
        Run("wait 3.5");
        return Printed.Substring(before);
    }

    [Fact]
    public void KeeperSavesByTheMatricesAndWhatItLearned()
    {
        Assert.Contains("\"shouldSave\":true", KickJson(",\"saveMatrix\":\"1,1\\n1,1\",\"saveWaitMatrix\":\"1,1\\n1,1\"", 0));
        // After an all-ones save, the learned matrix holds 0.03 at (0, 0), to three decimals.
        Assert.Equal(0.03f, Game.learnMatrix.GetValue(0, 0), 3);

        Assert.Contains("\"shouldSave\":false", KickJson(",\"saveMatrix\":\"0,0\\n0,0\",\"saveWaitMatrix\":\"0,0\\n0,0\"", 0.5f));

        // With no new match info, replacing the learned matrix alone brings the save back.
        Game.learnMatrix = new Matrix(2, 2, 1);
        Assert.Contains("\"shouldSave\":true", KickJson(null, 0));
    }

    static float MeanOffset(float kickForce, float tier, out float largest)
    {
        // The exact four-float signature picks one FindRandomOffset overload.
        var find = typeof(GameState).GetMethod("FindRandomOffset", BindingFlags.Instance | BindingFlags.NonPublic, null,
            new[] { typeof(float), typeof(float), typeof(float), typeof(float) }, null);
        float sum = 0;
        largest = 0;
        // 4000 samples smooth the randomness enough for stable mean and maximum checks.
        for (int i = 0; i < 4000; i++)
        {
            float offset = ((Vector3)find.Invoke(Game, new object[] { 1f, 1f, kickForce, tier })).magnitude;
            sum += offset;
            largest = Mathf.Max(largest, offset);
        }
        return sum / 4000;
    }

    [Fact]
    public void AimOffsetGrowsWithStrengthAndShrinksWithTier()
    {
        float largest;
        float weak = MeanOffset(0, 0, out largest);
        Assert.True(largest <= 1f);
        float skilled = MeanOffset(0, 5, out largest);
        // Tier 5 must bring the mean offset under three quarters of the tier 0 mean.
        Assert.True(skilled < weak * 0.75f);
        MeanOffset(1, 5, out largest);
        // At full strength, even tier 5 lets at least one sample pass 1.
        Assert.True(largest > 1f);
    }
}
