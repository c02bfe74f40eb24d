using UnityEngine;

/// <summary>
/// Aim arrow: a curve from start to end, bowed height along upwards, drawn by the LineRenderer.
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class ArrowRenderer : MonoBehaviour
{
    private const int SEGMENTS = 20;

    public float height = 0.5f;

    private Vector3 upwards = Vector3.up;
    private Vector3 start;
    private Vector3 end;

    public void SetUpwards(Vector3 upwards)
    {
        this.upwards = upwards;
    }

    public void SetPositions(Vector3 start, Vector3 end)
    {
        this.start = start;
        this.end = end;
    }

    void Update()
    {
        ForceUpdateSegments();
    }

    /// <summary>
    /// Looks the LineRenderer up on each call, since it runs before the arrow is first shown.
    /// </summary>
    public void ForceUpdateSegments()
    {
        LineRenderer line = GetComponent<LineRenderer>();
        line.positionCount = SEGMENTS + 1;
        for (int i = 0; i <= SEGMENTS; i++)
        {
            float t = (float)i / SEGMENTS;
            line.SetPosition(i, Vector3.Lerp(start, end, t) + upwards * height * Mathf.Sin(t * Mathf.PI));
        }
    }
}
