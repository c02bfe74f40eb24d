[System.Serializable]
public class LanguageData : JsonData<LanguageData>
{
    /// <summary>
    /// "en", "nb" or "sv".
    /// </summary>
    public string language;
}
