/// <summary>
/// Base64 images of the badges; background stands in for a missing one.
/// </summary>
[System.Serializable]
public class BadgesData : JsonData<BadgesData>
{
    public string scores;
    public string attempts;
    public string matches;
    public string background;
}
