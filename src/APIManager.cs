/*
 * Bridges the game and a host Android activity in both directions. Each public Set method parses
 * its JSON string with JsonData into a typed record and passes it to GameManager, the game UI or
 * the ad panels. The sound methods ask GameManager for a volume fade. Outgoing events (ready,
 * player kick, match lock, exit) go through a private Android method that reads the activity's
 * static currentActivity field and calls a Java method on it by name, and the event is dropped
 * with a log entry when that lookup fails.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class APIManager : Singleton<APIManager>
{
    /// <summary>
    /// Read through GameManager on each access, so it always reflects the GameState that
    /// GameManager found during its Init.
    /// </summary>
    private GameState gameState
    {
        get
        {
            return GameManager.Instance.gameState;
        }
    }

    [DllImport("__Internal")]
    private static extern void UnityDelegateOnPlayerKick(string json);

    [DllImport("__Internal")]
    private static extern string UnityDelegateOnReady();

    [DllImport("__Internal")]
    private static extern string UnityDelegateOnMatchLock();

    [DllImport("__Internal")]
    private static extern string UnityDelegateOnExit();

    public void SetScore(string json)
    {
        ScoreData data = JsonData<ScoreData>.FromJson(json);
        GameUI.Instance.scorePanel.SetScore(data.teamHome, data.teamAway, data.blinkTeam);
    }

    public void SetAds(string json)
    {
        AdData data = JsonData<AdData>.FromJson(json);
        // Ad data goes straight to the shared game state's ad panels rather than through
        // GameManager.
        gameState.adPanels.SetAds(data);
    }

    public void SetMatchInfo(string json)
    {
        MatchData data = JsonData<MatchData>.FromJson(json);
        GameManager.Instance.SetMatchData(data);
    }

    public void SetLeaguePosition(string json)
    {
        LeagueData data = JsonData<LeagueData>.FromJson(json);
        GameManager.Instance.SetLeagueData(data);
    }

    public void SetLanguage(string json)
    {
        LanguageData data = JsonData<LanguageData>.FromJson(json);
        GameManager.Instance.SetLanguageData(data);
    }

    public void SetBadges(string json)
    {
        BadgesData data = JsonData<BadgesData>.FromJson(json);
        GameManager.Instance.SetBadgesData(data);
    }

    public void SetTier(string json)
    {
        TierData data = JsonData<TierData>.FromJson(json);
        GameManager.Instance.SetTierData(data);
    }

    public void SoundFadeIn()
    {
        // 1 and 0 are target AudioListener volumes; GameManager moves toward them over several
        // frames instead of jumping.
        GameManager.Instance.FadeVolume(1);
    }

    public void SoundFadeOut()
    {
        GameManager.Instance.FadeVolume(0);
    }

    private const string ANDROID_ACTIVITY_NAME = "com.ralrerix.fans2play.ui.unityGame.UnityGameActivity";

    public void OnPlayerKick(KickData kickData)
    {
        // The kick record is serialized here so the activity method receives a plain JSON string.
        AndroidOnPlayerKick(kickData.ToJson(false));
    }

    public void OnReady()
    {
        AndroidOnReady();
    }

    public void Exit()
    {
        // The activity is notified before Application.Quit so the exit event goes out while the
        // player is still running.
        AndroidOnExit();
        Application.Quit();
    }

    public void LockMatch()
    {
        AndroidOnMatchLock();
    }

    private void AndroidOnReady()
    {
        using AndroidJavaObject currentActivity = GetCurrentActivityObject();
        // The using declaration releases the Java reference when the method returns; the null
        // check skips the call when the activity lookup failed.
        if (currentActivity != null)
        {
            currentActivity.Call("unityOnReady");
        }
    }

    private void AndroidOnPlayerKick(string json)
    {
        using AndroidJavaObject currentActivity = GetCurrentActivityObject();
        if (currentActivity != null)
        {
            currentActivity.Call("unityOnPlayerKick", json);
        }
    }

    private void AndroidOnExit()
    {
        using AndroidJavaObject currentActivity = GetCurrentActivityObject();
        if (currentActivity != null)
        {
            currentActivity.Call("unityOnExit");
        }
    }

    private void AndroidOnMatchLock()
    {
        using AndroidJavaObject currentActivity = GetCurrentActivityObject();
        if (currentActivity != null)
        {
            currentActivity.Call("unityOnMatchLock");
        }
    }

    /// <summary>
    /// Builds a temporary AndroidJavaClass for the activity name and returns its static
    /// currentActivity object, or null; the caller owns and disposes the result.
    /// </summary>
    private AndroidJavaObject GetCurrentActivityObject()
    {
        try
        {
            using AndroidJavaClass activityClass = new AndroidJavaClass(ANDROID_ACTIVITY_NAME);

            return activityClass.GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (System.Exception e)
        {
            // Any exception from loading the class or reading the field is only logged, and the
            // method falls through to return null.
            Debug.Log(e);
        }

        return null;
    }
}
