using UnityEngine;

/// <summary>
/// Base of the data classes exchanged with the host as JSON.
/// </summary>
public class JsonData<T>
{
    public static T FromJson(string json)
    {
        return JsonUtility.FromJson<T>(json);
    }

    public string ToJson(bool prettyPrint)
    {
        return JsonUtility.ToJson(this, prettyPrint);
    }
}
