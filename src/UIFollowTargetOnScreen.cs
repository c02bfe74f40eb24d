using UnityEngine;

/// <summary>
/// Keeps a screen-space UI object over its target's screen position while enabled.
/// </summary>
public class UIFollowTargetOnScreen : MonoBehaviour
{
    private Transform target;

    public void SetTarget(Transform target)
    {
        this.target = target;
    }

    void LateUpdate()
    {
        if (target != null)
        {
            Vector3 screenPoint = Camera.main.WorldToScreenPoint(target.position);
            screenPoint.z = 0;
            transform.position = screenPoint;
        }
    }
}
