[System.Serializable]
public class MatchData : JsonData<MatchData>
{
    public Mode mode;
    public int leagueID;
    // 1 is the home team.
    public int myTeam;
    // Milliseconds.
    public int timeToChallengeEnd;
    // CSV text; empty keeps the current matrix.
    public string saveMatrix;
    public string saveWaitMatrix;
    // Base64 images.
    public string teamHomeLogo;
    public string teamAwayLogo;
    public string teamHomeShortName;
    public string teamAwayShortName;
    // HTML colours such as "#FF0000".
    public string teamHomeColorA;
    public string teamHomeColorB;
    public string teamAwayColorA;
    public string teamAwayColorB;
}
