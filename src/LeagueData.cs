[System.Serializable]
public class LeagueData : JsonData<LeagueData>
{
    public int shotsLeft;
    public int leaguePosition;
    public int teamPosition;
}
