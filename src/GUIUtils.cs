using UnityEngine;

public static class GUIUtils
{
    /// <summary>
    /// Screen size over the 1920x1080 reference, so pixel thresholds keep their physical size;
    /// the smaller ratio wins when the aspect differs.
    /// </summary>
    public static float countScale(int width, int height)
    {
        return Mathf.Min(width / 1920f, height / 1080f);
    }
}
