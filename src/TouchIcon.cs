/*
 * Controls an on-screen touch hint with four visual states: hidden, solid, half-transparent and a
 * looping grow-and-fade pulse built with DOTween. The pulse tween is created on the first
 * SetAnimated call and reused after that. The solid and transparent states rewind it to its start
 * and pause it before setting the alpha. Positioning either follows a target through a follow
 * component or maps a screen point through fixed viewport factors.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TouchIcon : MonoBehaviour
{

    private Tween tween;
    #region misc
    /// <summary>
    /// Both helpers run a component lookup on every access instead of caching the result.
    /// </summary>
    private Image image { get { return GetComponentInChildren<Image>(); } }
    private UIFollowTargetOnScreen followTarget { get { return GetComponent<UIFollowTargetOnScreen>(); } }
    #endregion

    #region state
    public void SetHidden() {
        gameObject.SetActive(false);
        tween.Pause();
    }

    public void SetSolid() {
        gameObject.SetActive(true);
        tween.Restart();
        tween.Pause();
        SetImageAlpha(1);
    }

    public void SetTransparent() {
        gameObject.SetActive(true);
        tween.Restart();
        tween.Pause();
        SetImageAlpha(0.5f);
    }

    public void SetAnimated() {
        gameObject.SetActive(true);
        StartTween();
    }
    #endregion

    public void TrackTransformOnScreen(Transform target) {
        followTarget.SetTarget(target);
        followTarget.enabled = true;
    }

    public void StopTrackTransformOnScreen() {
        followTarget.enabled = false;
    }
    public void SetPosition(Vector3 position) { 
        // Using screen coordinates to world for the initial point with an unknown z, we get the resulting
        // viewport, and convert it to world.

        // we know z only after.
        Vector3 viewport = Camera.main.ScreenToViewportPoint(position);
        viewport.z = -12.3f;
        // With a screen-centre point, the viewport y of 0.5 becomes 0.615 + 0.125 * 0.5 = 0.6775
        // and x becomes 0. These values are then assigned directly as the world position.
        viewport.y = 0.615f + (viewport.y - 0.375f) * 0.5f;
        viewport.x = (viewport.x - 0.5f) * 0.3f;

        transform.position = viewport;
    }

    private void StartTween() {
        if (tween == null) {
            SetImageAlpha(0.8f);
            // Loops indefinitely; each 0.8-second cycle scales up to 1.4 while fading the image to
            // zero, both with OutSine easing.
            tween = DOTween.Sequence()
            .Append(transform.DOScale(1.4f, 0.8f).SetEase(Ease.OutSine))
            .Join(image.DOFade(0, 0.8f).SetEase(Ease.OutSine))
            .SetLoops(-1);
        }
        tween.Restart();
        tween.Play();
    }

    private void SetImageAlpha(float alpha) { 
        Color c = image.color;
        c.a = alpha;
        image.color = c;
    }
    
}
