/*
 * Central game controller that sets up the scene on Awake, starts in trial mode and signals
 * readiness to the host through APIManager. Data that APIManager parses from host JSON arrives
 * here through the Set methods, which push it into the game UI panels and the shared GameState
 * (matrices, ball league, stadium colours). It also keeps a small in-memory translation table
 * looked up by GetTr, and drives AudioListener volume, with at most one fade coroutine running at
 * a time. Pressing Escape or calling Back ends the session through APIManager.Exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// Found with FindObjectOfType in Init, so the scene must contain a GameState before this Awake
    /// runs; other components read it through this property.
    /// </summary>
    public GameState gameState { get; private set; }
    public State state { get; private set; }
    /// <summary>
    /// Set by StartGame and SetMatchData; isTrial is derived from it.
    /// </summary>
    public Mode mode { get; protected set; }

    public bool isTrial => mode == Mode.TRIAL;

    /// <summary>
    /// Handle of the running fade so a new fade, Mute or Unmute can stop it first; null when no
    /// fade is running.
    /// </summary>
    private Coroutine volumeControlRoutine;

    /// <summary>
    /// Multiplier on Time.deltaTime used as the Lerp factor in FadeVolumeRoutine.
    /// </summary>
    private float VOLUME_FADE_SPEED = 3;

    // Translations - lets keep it simple for now and do it here
    public string language = "en";
    /// <summary>
    /// Language code to table of source key to displayed text; GetTr reads it and InitTranslations
    /// fills it once.
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> translations;


    /* -------------------- START -------------------- */

    void Awake()
    {
        Init();
    }

    void Update()
    {
        // On Android the Escape key maps to the device back button; it exits the whole game rather
        // than going back a screen.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            Back();
        }
    }

    /* -------------------- INIT -------------------- */

    private void Init()
    {
        // Tables are built before anything else in Init, because StartGame and later UI code may
        // already call GetTr.
        InitTranslations();

        // Always starts in English; only SetLanguageData changes it later.
        language = "en";
        Application.targetFrameRate = 30;
        gameState = FindObjectOfType<GameState>();
        // GameState is initialised before OnReady, because StartGame reads its trial counters.
        gameState.Init();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // On iPhone the game starts silent; the host can raise the volume later through
            // APIManager.SoundFadeIn.
            Mute();
        }

        OnReady();
    }

    private void InitTranslations()
    {
        // Some keys are short tokens rather than English text, such as YourT and YourL, which let
        // each language pick its own word for "my" with team and with league. Values may hold
        // rich-text colour tags and {0} placeholders for string formatting.
        translations = new Dictionary<string, Dictionary<string, string>> {
            {
                "en", new Dictionary<string, string>(){
                    {"Crossbar!", "Crossbar!"},
                    {"Off the post!", "Off the post!"},
                    {"Top corner!", "Top corner!"},
                    {"3 in a row!", "3 in a row!"},
                    {"5 in a row!", "5 in a row!"},
                    {"10 in a row!", "10 in a row!"},
                    {"{0} in a row!", "{0} in a row!"},
                    {"Sky high!", "Sky high!"},
                    {"Shots", "Shots"},
                    {"Goals", "Goals"},
                    {"Missed", "Missed"},
                    {"Missed!", "Missed!"},
                    {"Goal!", "Goal!"},
                    {"Trial", "Trial"},
                    {"YourT", "My"},
                    {"YourL", "My"},
                    {"Team", "Team"},
                    {"League", "League"},
                    {"1 shot left", "Take 1 more shot with your favourite team to be placed in the rankings"},
                    {"{0} shots left", "Take {0} more shots with your favourite team to be placed in the rankings"},
                    {"1 day", "1 day"},
                    {"{0} day", "{0} days"},
                    {"You have received a", "You have received a "},
                    {"red card", "<color=#d51d1d>red card</color>"},
                    {"yellow card", "<color=#ecc81c>yellow card</color>"},
                    {"You have dropped below 30%", "You have dropped below 30% efficiency. You have to practice more in the <color=#5cbc17>trial mode</color> before you can play for your team in the next round."},
                    {"Your penalty score rate is dropping.", "Your penalty score rate is dropping. Your risk receiving a <color=#d51d1d>red card</color> if you continue missing penalties. We advise you to switch to the <color=#5cbc17>trial mode</color> for practicing before competing for your team again."},
                    {"Go to trial mode", "Go to trial mode"},
                    {"Back to match", "Back to match"},
                    {"Back to the locker room", "Back to the locker room"},
                }
            }, {
                "nb", new Dictionary<string, string>(){
                    {"Crossbar!", "Tverrligger!"},
                    {"Off the post!", "Stang ut!"},
                    {"Top corner!", "Krysset er\nalltid ledig!"},
                    {"3 in a row!", "3 på rad!"},
                    {"5 in a row!", "5 på rad!"},
                    {"10 in a row!", "10 på rad!"},
                    {"{0} in a row!", "{0} på rad!"},
                    {"Sky high!", "Langt over!"},
                    {"Shots", "Skudd"},
                    {"Goals", "Mål"},
                    {"Missed", "Bom"},
                    {"Missed!", "Bom!"},
                    {"Goal!", "Mål!"},
                    {"Trial", "TRENING"},
                    {"YourT", "Mitt"},
                    {"YourL", "Min"},
                    {"Team", "Lag"},
                    {"League", "Liga"},
                    {"1 shot left", "Ta 1 skudd til med favorittlaget ditt for å komme på rankingslisten"},
                    {"{0} shots left", "Ta {0} skudd til med favorittlaget ditt for å komme på rankingslisten"},
                    {"1 day", "1 dag"},
                    {"{0} day", "{0} dager"},
                    {"You have received a", "Du har fått "},
                    {"red card", "<color=#d51d1d>rødt kort</color>"},
                    {"yellow card", "<color=#ecc81c>gult kort</color>"},
                    {"You have dropped below 30%", "Du har falt under 30 % effektivitet. Du må trene mer i <color=#5cbc17>prøvemodus</color> før du kan spille før laget ditt i neste runde."},
                    {"Your penalty score rate is dropping.", "Straffescoringsprosenten din faller. Du risikerer å få <color=#d51d1d>rødt kort</color> hvis du fortsetter å bomme på straffer. Vi råder deg til å bytte til <color=#5cbc17>prøvemodus</color> for å trene før du deltar for laget ditt igjen."},
                    {"Go to trial mode", "Gå til prøvemodus"},
                    {"Back to match", "Tilbake til kamp"},
                    {"Back to the locker room", "Tilbake til garderoben"},
                }
            }, {
                "sv", new Dictionary<string, string>(){
                    {"Crossbar!", "Ribban!"},
                    {"Off the post!", "I stolpen!"},
                    {"Top corner!", "Krysset är\nalltid ledigt!"},
                    {"3 in a row!", "3 i rad!"},
                    {"5 in a row!", "5 i rad!"},
                    {"10 in a row!", "10 i rad!"},
                    {"{0} in a row!", "{0} i rad!"},
                    {"Sky high!", "Långt över!"},
                    {"Shots", "Skott"},
                    {"Goals", "Mål"},
                    {"Missed", "Missade"},
                    {"Missed!", "Missad!"},
                    {"Goal!", "Mål!"},
                    {"Trial", "TESTLÄGET"},
                    {"YourT", "Min"},
                    {"YourL", "Min"},
                    {"Team", "Klubb"},
                    {"League", "Liga"},
                    {"1 shot left", "Ta 1 skott till med ditt favoritlag för att placeras på rankningen"},
                    {"{0} shots left", "Ta {0} skott till med ditt favoritlag för att placeras på rankningen"},
                    {"1 day", "1 dag"},
                    {"{0} day", "{0} dagar"},
                    {"You have received a", "Du har fått ett "},
                    {"red card", "<color=#d51d1d>rött kort</color>"},
                    {"yellow card", "<color=#ecc81c>gult kort</color>"},
                    {"You have dropped below 30%", "Du har sjunkit under 30 % i effektivitet. Du måste öva mer i <color=#5cbc17>träningsläget</color> innan du kan spela för ditt lag i nästa omgång."},
                    {"Your penalty score rate is dropping.", "Ditt resultat på straffar försämras. Du riskerar att få ett <color=#d51d1d>rött kort</color> om du fortsätter att missa straffar. Vi råder dig att växla till <color=#5cbc17>träningsläget</color> för att öva mer innan du tävlar för ditt lag igen."},
                    {"Go to trial mode", "Gå till träningsläget"},
                    {"Back to match", "Tillbaka till matchen"},
                    {"Back to the locker room", "Tillbaka till omklädningsrummet"},
                }
            }
        };
    }

    private void OnReady()
    {
        // The game first shows trial mode; the host switches mode later through SetMatchInfo,
        // which calls SetMatchData.
        StartGame(Mode.TRIAL);
        // Sent after the UI is set up so the host only pushes data once the panels exist.
        APIManager.Instance.OnReady();
    }

    /* -------------------- GAME -------------------- */

    public void Back()
    {
        APIManager.Instance.Exit();
    }

    public void StartGame(Mode mode)
    {
        // Assigned before the UI calls so the score panel and anything reading isTrial see the new
        // mode.
        this.mode = mode;

        GameUI.Instance.ShowGameUI();
        GameUI.Instance.scorePanel.SetMode(mode);
        // Shows the stored trial counters, so returning to trial keeps earlier goals and misses
        // until SetMatchData clears them.
        GameUI.Instance.scorePanel.SetTrialScore(gameState.trialGoals, gameState.trialMissed);
        GameUI.Instance.inputPanel.HideLeagueRanking();
    }

    public void SetBadgesData(BadgesData data)
    {
        GameUI.Instance.scorePanel.SetBadges(data);
    }

    public void SetTierData(TierData data)
    {
        GameUI.Instance.inputPanel.SetTier(data);
    }

    /// <summary>
    /// Returns the translated text, or the key itself when the language is null, has no table or
    /// lacks the key. For example, with language "de", GetTr("Goal!") returns "Goal!".
    /// </summary>
    public string GetTr(string key)
    {
        Dictionary<string, string> table;
        if (language != null && translations.TryGetValue(language, out table) && table.ContainsKey(key))
        {
            return table[key];
        }

        return key;
    }

    public void SetLanguageData(LanguageData data)
    {
        // Any code is accepted; a code without a table makes GetTr fall back to the keys.
        language = data.language;
        // The trial score is redrawn right away so the panel shows the new language.
        GameUI.Instance.scorePanel.SetTrialScore(gameState.trialGoals, gameState.trialMissed);
    }

    public void SetLeagueData(LeagueData data)
    {
        GameUI.Instance.inputPanel.SetLeagueRanking(data);
    }

    public void SetMatchData(MatchData data)
    {
        // The previous match view and every trial and challenge statistic are cleared before the
        // new match data is applied.
        GameUI.Instance.inputPanel.HideLeagueRanking();
        GameUI.Instance.summaryPanel.Reset();
        gameState.ClearTrialStatistics();
        gameState.ClearChallengeStatistics();

        GameUI.Instance.scorePanel.SetMode(data.mode);
        // The panel is told about the mode before the property is set here; StartGame uses the
        // opposite order.
        mode = data.mode;

        gameState.ball.BallView.SetBallLeague(data.leagueID);

        // An empty or missing matrix string keeps the matrix already in GameState instead of
        // clearing it.
        if (!string.IsNullOrEmpty(data.saveMatrix))
        {
            gameState.matrix = Matrix.FromCsvText(data.saveMatrix);
        }

        if (!string.IsNullOrEmpty(data.saveWaitMatrix))
        {
            gameState.waitMatrix = Matrix.FromCsvText(data.saveWaitMatrix);
        }

        GameUI.Instance.scorePanel.SetTeamLogos(data.teamHomeLogo, data.teamAwayLogo);

        GameUI.Instance.scorePanel.SetTeamNames(data.teamHomeShortName, data.teamAwayShortName);

        // myTeam 1 selects the home side's colours and any other value selects the away side.
        if (data.myTeam == 1)
        {
            // With both colours the flags mix two colours; with only colour A they use one; with
            // an empty colour A the stadium keeps its current colours.
            if (!string.IsNullOrEmpty(data.teamHomeColorA) && !string.IsNullOrEmpty(data.teamHomeColorB))
            {
                gameState.stadium.SetFansColor(data.teamHomeColorA);
                gameState.stadium.SetFlagsColor(data.teamHomeColorA, data.teamHomeColorB);
            }
            else if (!string.IsNullOrEmpty(data.teamHomeColorA))
            {
                gameState.stadium.SetFansColor(data.teamHomeColorA);
                gameState.stadium.SetFlagsColor(data.teamHomeColorA);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(data.teamAwayColorA) && !string.IsNullOrEmpty(data.teamAwayColorB))
            {
                gameState.stadium.SetFansColor(data.teamAwayColorA);
                gameState.stadium.SetFlagsColor(data.teamAwayColorA, data.teamAwayColorB);
            }
            else if (!string.IsNullOrEmpty(data.teamAwayColorA))
            {
                gameState.stadium.SetFansColor(data.teamAwayColorA);
                gameState.stadium.SetFlagsColor(data.teamAwayColorA);
            }
        }

        // Zero or a negative time leaves the score panel timer as it was.
        if (data.timeToChallengeEnd > 0)
        {
            GameUI.Instance.scorePanel.SetTimer(data.timeToChallengeEnd);
        }
    }

    // AUDIO
    public void Mute()
    {
        // Any running fade is stopped first, or its next frame would overwrite the volume set
        // here.
        StopFadeVolumeRoutine();
        AudioListener.volume = 0;
    }

    public void Unmute()
    {
        StopFadeVolumeRoutine();
        AudioListener.volume = 1;
    }

    /// <summary>
    /// endValue is a target AudioListener volume, where 0 is silent and 1 is full.
    /// </summary>
    public void FadeVolume(float endValue)
    {
        StopFadeVolumeRoutine();
        volumeControlRoutine = StartCoroutine(FadeVolumeRoutine(endValue));
    }

    private void StopFadeVolumeRoutine()
    {
        if (volumeControlRoutine != null)
        {
            StopCoroutine(volumeControlRoutine);
            volumeControlRoutine = null;
        }
    }

    /// <summary>
    /// Each frame moves the volume a fraction 3 * deltaTime of the remaining gap, so it slows as it
    /// nears the target. At 30 fps that is about 0.1 per frame, and fading from 1 to 0 takes about
    /// 66 frames, roughly 2.2 seconds, to get within 0.001.
    /// </summary>
    private IEnumerator FadeVolumeRoutine(float endValue)
    {
        while (Mathf.Abs(AudioListener.volume - endValue) > 0.001f)
        {
            AudioListener.volume = Mathf.Lerp(AudioListener.volume, endValue, VOLUME_FADE_SPEED * Time.deltaTime);
            yield return null;
        }

        // Cleared on normal completion so StopFadeVolumeRoutine does not stop a finished
        // coroutine.
        volumeControlRoutine = null;
    }
}
