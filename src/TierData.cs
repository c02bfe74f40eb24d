[System.Serializable]
public class TierData : JsonData<TierData>
{
    public int tier;
    /// <summary>
    /// Base64 image.
    /// </summary>
    public string badge;
}
