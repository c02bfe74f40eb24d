/*
 * Drives a world-space aim marker held as the first child: Awake caches it, the main camera and a
 * UI camera for this object's layer, then hides it. Show, Hide and the position and radius setters
 * act only on that child.
 */
using UnityEngine;

public class AimCursor : MonoBehaviour
{
    private GameObject aimCursor;

    private Vector3 worldPosition;

    private Camera targetCamera;
    private Camera uiCamera;

    private void Awake() {
        aimCursor = transform.GetChild(0).gameObject;
        targetCamera = Camera.main;
        uiCamera = UITools.FindCameraForLayer(gameObject.layer);
        Hide();
    }

    public void Show() {
        aimCursor.SetActive(true);
    }

    public void Hide() {
        aimCursor.SetActive(false);
    }

    public void SetCursorPosition(Vector3 worldPosition) {
        aimCursor.transform.position = worldPosition;
    }

    public void SetCursorRadius(float radius) {
        // Scale is the diameter, so radius 0.5 gives a uniform scale of 1.
        aimCursor.transform.localScale = new Vector3(radius * 2, radius * 2, radius * 2);
    }

    private Vector3 WorldToScreen(Vector3 worldPosition) {
        Vector3 viewport = targetCamera.WorldToViewportPoint(worldPosition);
        Vector3 screenPoint = uiCamera.ViewportToScreenPoint(viewport);
        screenPoint.z = 0;
        return screenPoint;
    }
}
