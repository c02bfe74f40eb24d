[System.Serializable]
public class ScoreData : JsonData<ScoreData>
{
    public float teamHome;
    public float teamAway;
    /// <summary>
    /// 1 punches the home score, 2 the away score.
    /// </summary>
    public int blinkTeam;
}
