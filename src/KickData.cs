[System.Serializable]
public class KickData : JsonData<KickData>
{
    public bool isTrial;
    public bool isGoal;
    public bool poleBounce;
    public bool crossbarBounce;
    public bool shouldSave;

    public KickData(bool isTrial, bool isGoal, bool poleBounce, bool crossbarBounce, bool shouldSave)
    {
        this.isTrial = isTrial;
        this.isGoal = isGoal;
        this.poleBounce = poleBounce;
        this.crossbarBounce = crossbarBounce;
        this.shouldSave = shouldSave;
    }
}
