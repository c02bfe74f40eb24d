/*
 * Sends host messages as APIManager commands with JSON bodies, then checks the screen text, scene
 * objects and sound they change. The tests cover match info and the countdown, score, league
 * position, language, badges, tier, ads on the board panels and sound fades. Images are passed
 * from Png with a width and height and are listed on screen as image WxH.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostMessageTests : SceneTest
{
    [Fact]
    public void MatchInfoOpensTheChallengeAndModeZeroGoesBack()
    {
        // Attempts are set beforehand to show that opening a challenge resets them to 0.
        Game.challengeAttempts = 7;
        Run("APIManager.SetMatchInfo {\"mode\":1,\"leagueID\":2,\"myTeam\":2,\"timeToChallengeEnd\":90000,\"saveMatrix\":\"0.25,0.5\\n1,1\","
            + "\"teamAwayLogo\":\"" + Png(8, 4) + "\",\"teamHomeShortName\":\"LIO\",\"teamAwayColorA\":\"#FF0000\",\"teamAwayColorB\":\"#00F\"}");

        string screen = Commands.Screen();
        // In a challenge the title is empty and only the home short name shows. The 90-second
        // countdown reads 1:29 or 1:30, depending on elapsed time.
        Assert.Contains("TitleText: \n", screen.Replace("\r", ""));
        Assert.Contains("HomeName: LIO", screen);
        Assert.DoesNotContain("AwayName", screen);
        Assert.Contains("AwayLogo: image 8x4", screen);
        Assert.Matches("Timer: 00:01:(29|30)", screen);
        Assert.DoesNotContain("TrialScore", screen);
        // League 2 picks the ball material, and Crawd0 takes colour A, #FF0000, as (1, 0, 0).
        // Column 1 of row 0 in the save matrix holds 0.5.
        Assert.Equal("League2Ball", Find<MeshRenderer>("Ball").material.name);
        Assert.Equal(new Color(1, 0, 0), Find<MeshRenderer>("Crawd0").material.color);
        Assert.Equal(0.5f, Game.matrix.GetValue(1, 0));
        Assert.Equal(0, Game.challengeAttempts);

        Run("APIManager.SetMatchInfo {\"mode\":0}");
        Assert.Contains("TitleText: TRIAL", Commands.Screen());
        Assert.True(GameManager.Instance.isTrial);
    }

    [Fact]
    public void ScoreShowsTwoDecimalsAndPunchesTheBlinkingTeam()
    {
        Run("APIManager.SetMatchInfo {\"mode\":1}", "APIManager.SetScore {\"teamHome\":3.456,\"teamAway\":1,\"blinkTeam\":2}", "wait 0.1");

        // Scores round to two decimals, so 3.456 shows as 3.46. blinkTeam 2 scales only the away
        // score, which is back to normal size within 0.4 seconds.
        Assert.Equal("3.46", Find<Text>("HomeScore").text);
        Assert.Equal("1.00", Find<Text>("AwayScore").text);
        Assert.Equal(Vector3.one, Find<Transform>("HomeScore").localScale);
        Assert.NotEqual(Vector3.one, Find<Transform>("AwayScore").localScale);
        Run("wait 0.3");
        Assert.Equal(Vector3.one, Find<Transform>("AwayScore").localScale);
    }

    [Fact]
    public void LeaguePositionShowsRanksOrShotsLeft()
    {
        // With no shots left, both ranks show. With shots left, the shot count shows instead and
        // the league panel is 460 wide; a single shot drops the plural.
        Run("APIManager.SetLeaguePosition {\"shotsLeft\":0,\"leaguePosition\":3,\"teamPosition\":7}");
        string screen = Commands.Screen();
        Assert.Contains("League: LEAGUE: <color=#FFF>#<size=38>3</size></color>", screen);
        Assert.Contains("Team: TEAM: <color=#FFF>#<size=38>7</size></color>", screen);
        Assert.DoesNotContain("ShotsLeft", screen);

        Run("APIManager.SetLeaguePosition {\"shotsLeft\":4}");
        screen = Commands.Screen();
        Assert.Contains("ShotsLeft: TAKE 4 MORE SHOTS", screen);
        Assert.DoesNotContain("YourLeague", screen);
        Assert.Equal(460, Find<RectTransform>("LeagueUI").sizeDelta.x);

        Run("APIManager.SetLeaguePosition {\"shotsLeft\":1}");
        Assert.Contains("ShotsLeft: TAKE 1 MORE SHOT WITH", Commands.Screen());
    }

    [Fact]
    public void LanguageTranslatesAndAnUnknownOneShowsTheKeys()
    {
        // Swedish and Norwegian labels replace the English ones. With fr, the trial score shows 0
        // SHOTS and the league label shows its key.
        Run("APIManager.SetLanguage {\"language\":\"sv\"}", "APIManager.SetMatchInfo {\"mode\":0}");
        string screen = Commands.Screen();
        Assert.Contains("TitleText: TESTLÄGET", screen);
        Assert.Contains("TrialScore: 0 SKOTT     MÅL: <color=#7BF61E>0</color>     MISSADE", screen);

        Run("APIManager.SetLanguage {\"language\":\"nb\"}");
        Assert.Contains("TrialScore: 0 SKUDD     MÅL: <color=#7BF61E>0</color>     BOM", Commands.Screen());

        Run("APIManager.SetLanguage {\"language\":\"fr\"}", "APIManager.SetLeaguePosition {\"shotsLeft\":0}");
        screen = Commands.Screen();
        Assert.Contains("TrialScore: 0 SHOTS", screen);
        Assert.Contains("YourLeague: YOURL", screen);
    }

    [Fact]
    public void BadgesFallBackToTheBackground()
    {
        // Only the scores badge is given, so the attempts and matches badges fall back to the
        // background image.
        Run("APIManager.SetMatchInfo {\"mode\":1}",
            "APIManager.SetBadges {\"scores\":\"" + Png(2, 2) + "\",\"background\":\"" + Png(3, 3) + "\"}");

        string screen = Commands.Screen();
        Assert.Contains("ScoresBadge: image 2x2", screen);
        Assert.Contains("AttemptsBadge: image 3x3", screen);
        Assert.Contains("MatchesBadge: image 3x3", screen);
    }

    [Fact]
    public void TierShowsItsBadge()
    {
        Assert.DoesNotContain("TierBadge", Commands.Screen());

        Run("APIManager.SetTier {\"tier\":4,\"badge\":\"" + Png(5, 5) + "\"}");

        Assert.Contains("TierBadge: image 5x5", Commands.Screen());
    }

    [Fact]
    public void AdsRotateEveryTwentySecondsAndAClickOpensTheShownOne()
    {
        // Each ad stays up for 20 seconds, so the second ad shows after 40 seconds. Pressing the
        // board at (6, 0.5, 6) then opens only the address of the ad currently shown.
        Run("APIManager.SetAds {\"ads\":[{\"image\":\"" + Png(2, 2) + "\",\"url\":\"https://a.example\"},{\"image\":\"" + Png(4, 4) + "\",\"url\":\"https://b.example\"}]}");
        Run("wait 20");
        Assert.Equal(2, Find<MeshRenderer>("AdPanel1").material.mainTexture.width);
        Run("wait 20");
        Assert.Equal(4, Find<MeshRenderer>("AdPanel1").material.mainTexture.width);

        Vector3 board = OnScreen(new Vector3(6, 0.5f, 6));
        Run(Format("press {0} {1}", board.x, board.y), "release");
        Assert.Contains("open: https://b.example", Printed);
        Assert.DoesNotContain("open: https://a.example", Printed);
    }

    [Fact]
    public void SoundFadesAndANewFadeStopsTheLast()
    {
        // Half a second of fade-out leaves the volume between 0.05 and 0.5. Fading in then raises
        // it, and it is at full volume within about 3 seconds.
        Run("APIManager.SoundFadeOut", "wait 0.5");
        float faded = AudioListener.volume;
        Assert.InRange(faded, 0.05f, 0.5f);

        Run("APIManager.SoundFadeIn", "wait 0.2");
        Assert.True(AudioListener.volume > faded);
        Run("wait 3");
        Assert.InRange(AudioListener.volume, 0.999f, 1f);
    }

    [Fact]
    public void CountdownShowsTimeDaysOrZero()
    {
        // 3723000 ms is 1 h 2 min 3 s, shown as 01:02:03 or 01:02:02. 130000000 ms is more than a
        // day, so it shows in days, as does 260000000 ms in Norwegian. 1 ms runs out to zeros
        // after a short sleep.
        Run("APIManager.SetMatchInfo {\"mode\":1,\"timeToChallengeEnd\":3723000}");
        Assert.Matches("Timer: 01:02:0[23]", Commands.Screen());

        Run("APIManager.SetMatchInfo {\"mode\":1,\"timeToChallengeEnd\":130000000}");
        Assert.Contains("Timer: 1 day", Commands.Screen());

        Run("APIManager.SetLanguage {\"language\":\"nb\"}", "APIManager.SetMatchInfo {\"mode\":1,\"timeToChallengeEnd\":260000000}");
        Assert.Contains("Timer: 3 dager", Commands.Screen());

        Run("APIManager.SetMatchInfo {\"mode\":1,\"timeToChallengeEnd\":1}");
        System.Threading.Thread.Sleep(5);
        Run("wait 0.1");
        Assert.Contains("Timer: 00:00:00", Commands.Screen());
    }
}
