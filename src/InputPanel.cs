/*
 * Turns a touch drag that starts on the ball into a kick. A press on an object named "Ball" starts
 * aiming, dragging moves a target cursor and a direction arrow, and releasing kicks only if the
 * drag went far enough. TouchAndMouse reports gestures through the IGestureListener methods, and
 * isAiming gates OnScroll and OnUp so that only drags begun on the ball count. The shared aimInfo
 * collects target, start position, radius, force and velocity across BeginAim, UpdateAim and
 * FinishAim before it goes to GameState.Kick. The slider's normalized value sets cursor radius,
 * kick force and launch velocity.
 */
using System;
using RALNEZO;
using UnityEngine;
using UnityEngine.UI;

public class InputPanel : MonoBehaviour, IGestureListener
{
    [SerializeField]
	private TouchIcon touchIcon;
    [SerializeField]
    private AimCursor aimCursor;
    [SerializeField]
    private Image tierBadge;
    [SerializeField]
    private LeagueUI leagueRanking;
    [SerializeField]
    private Slider slider;
    [SerializeField]
    private Button backButton;
    [SerializeField]
    private ArrowRenderer arrowRenderer;

    private Camera mainCamera;
    private TouchAndMouse input;
    private GameState gameState;
    private BallView ballView;
    private bool initialized;
    private float scale;
    private bool isAiming;

    /// <summary>
    /// Added to screen positions so that ScreenToWorldPoint projects touches onto a plane 18 units
    /// in front of the camera.
    /// </summary>
    private Vector3 CAMERA_Z_DISTANCE = new Vector3(0, 0, 18);

    private AimInfo aimInfo;
    private bool considerKick;

    private void Start()
    {
        Init();
        input.Init(this, null);
        input.EnableInput();
    }

    private void Init()
    {
        // Start and Show can both call Init; the guard keeps the slider and back-button listeners
        // from being added twice.
        if (!initialized)
        {
            scale = GUIUtils.countScale(Screen.width, Screen.height);
            this.aimInfo = new AimInfo();
            this.aimInfo.tier = 0;
            this.initialized = true;
            mainCamera = Camera.main;
            input = GetComponent<TouchAndMouse>();
            gameState = GameManager.Instance.gameState;
            ballView = gameState.ball.BallView;

            slider.normalizedValue = 0.5f;
            slider.onValueChanged.AddListener((x) => OnSliderChange(x));

            arrowRenderer.gameObject.SetActive(false);
            tierBadge.gameObject.SetActive(false);

            backButton.onClick.AddListener(() => {
                GameManager.Instance.Back();
            });
        }
    }

    public void Update()
    {
        // Keeps the cursor radius in step with the slider while a drag is long enough to count as
        // a kick.
        if (isAiming && considerKick)
        {
            SetCursorRadius(slider.normalizedValue, aimInfo.target);
        }
    }

    public void Show()
    {
        Init();
        this.gameObject.SetActive(true);
        touchIcon.SetAnimated();
        touchIcon.TrackTransformOnScreen(ballView.transform);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        touchIcon.SetHidden();
    }

    public void SetTier(TierData data)
    {
        aimInfo.tier = data.tier;
        SetImage(data.badge, tierBadge);
        // SetImage keeps the old sprite when decoding yields no texture, so the badge shows
        // whenever any sprite is set.
        tierBadge.gameObject.SetActive(tierBadge.sprite != null);
    }

    public void SetLeagueRanking(LeagueData data)
    {
        leagueRanking.SetRanking(data);
    }

    public void HideLeagueRanking()
    {
        leagueRanking.gameObject.SetActive(false);
    }

    private void SetImage(string base64, Image image)
    {
        Texture2D texture = Base64.ToTexture(base64);
        if (texture != null)
        {
            image.sprite = ImageUtils.Texture2DToSprite(texture);
        }
    }

    private void BeginAim(TouchEvent down)
    {
        // Cleared so that a press released without dragging cannot kick. The target starts centred
        // at height 0.15, the lowest y that CalculateTargetPosition allows.
        considerKick = false;
        this.aimInfo.target = new Vector3(0, 0.15f, 0);
        this.aimInfo.startPosition = ballView.transform.position;
        SetCursorRadius(slider.normalizedValue, aimInfo.target);
        touchIcon.SetSolid();
        touchIcon.StopTrackTransformOnScreen();
        touchIcon.SetPosition(down.Position);
        aimCursor.SetCursorPosition(aimInfo.target);
        aimCursor.Show();
        GameUI.Instance.CancelSummaryPanel();
    }

    private void UpdateAim(TouchEvent start, TouchEvent currentDown)
    {
        considerKick = ConsiderKick(start, currentDown);
        if (considerKick)
        {
            touchIcon.SetTransparent();
            touchIcon.SetPosition(currentDown.Position);
            // Screen-pixel offset from the ball's screen centre to where the press began; its x
            // and y choose the arrow's tilt and height below.
            ballView.kickPoint = start.Position - Camera.main.WorldToScreenPoint(ballView.transform.position);
            aimInfo.target = CalculateTargetPosition(start, currentDown);
            aimCursor.SetCursorPosition(aimInfo.target);
            SetCursorRadius(slider.normalizedValue, aimInfo.target);

            // A press more than 20 px to one side tilts the arrow's up vector 80 degrees toward
            // that side around the shot direction. Its height shrinks with power: slider 0 gives
            // 0.5, slider 1 gives 0.5 × 0.01 = 0.005.
            if (Mathf.Abs(ballView.kickPoint.x) > 20)
			{
                Vector3 upwards = Quaternion.AngleAxis(Mathf.Sign(ballView.kickPoint.x)*80, aimInfo.target - aimInfo.startPosition) * Vector3.up;
                arrowRenderer.SetUpwards(upwards);
                arrowRenderer.height = 0.5f * (1 - 0.99f * slider.normalizedValue);
			}
			else
			{
                arrowRenderer.SetUpwards(Vector3.up);
                // stop kick from ground
                if (ballView.kickPoint.y > 0 && aimInfo.target.y <= 0.4f)
				{
                    arrowRenderer.height = 0.01f;
				}
				else
				{
                    arrowRenderer.height = 0.5f;
				}
			}

            // The arrow starts 2% of the way from the ball toward the target.
            arrowRenderer.SetPositions(ballView.transform.position + (aimInfo.target - aimInfo.startPosition) * 0.02f, aimInfo.target);
            // Segments are rebuilt only on the frame the arrow is switched back on.
            if (!arrowRenderer.isActiveAndEnabled)
            {
                arrowRenderer.ForceUpdateSegments();
                arrowRenderer.gameObject.SetActive(true);
            }
        }
        else
        {
            touchIcon.SetSolid();
            touchIcon.SetPosition(start.Position);
            arrowRenderer.gameObject.SetActive(false);
        }

    }

    private void FinishAim(TouchEvent up)
    {
        touchIcon.SetAnimated();
        touchIcon.TrackTransformOnScreen(ballView.transform);
        aimCursor.Hide();
        // Velocity is stored on every release, but the kick is sent only when the last drag passed
        // the distance threshold.
        this.aimInfo.startVelocity = GetVelocityByNormal(slider.normalizedValue);
        if (considerKick)
        {
            gameState.Kick(aimInfo);
        }
        arrowRenderer.gameObject.SetActive(false);
    }

    public void OnDown(TouchEvent down)
    {
        if (!this.isAiming)
        {
            RaycastHit hit;
            Ray ray = mainCamera.ScreenPointToRay(down.Position);
            if (Physics.Raycast(ray, out hit))
            {
                GameObject hitObject = hit.transform.gameObject;
                // Only a hit on an object named exactly "Ball" starts aiming; other hits and
                // misses are ignored.
                if ("Ball".Equals(hitObject.name))
                {
                    BeginAim(down);
                    isAiming = true;
                }
            }
        }
    }

    public void OnUp(TouchEvent up)
    {
        if (isAiming)
        {
            FinishAim(up);
            isAiming = false;
        }
    }

    public void OnScroll(TouchEvent start, TouchEvent currentDown)
    {
        if (this.isAiming)
        {
            UpdateAim(start, currentDown);
        }
    }

    public void OnSingleTapUp(TouchEvent tap)
    {
    }

    public void OnDoubleTapUp(TouchEvent secondUp)
    {
    }

    public void OnFling(TouchEvent start, TouchEvent end, Vector3 cameraVelocity)
    {
    }

    private void OnSliderChange(float value)
    {

    }

    private float GetVelocityByNormal(float normalizedValue)
    {
        // Maps the slider onto MIN_VELOCITY plus 0 to 4; for example, 0.5 gives MIN_VELOCITY + 2.
        return BallData.MIN_VELOCITY + 4 * normalizedValue;
    }

    private void SetCursorRadius(float normalizedValue, Vector3 cursorPosition)
    {
        // The base radius runs from 0.75 to 1.5, and a target below that height grows it by up to
        // 40%. For example, slider 0.5 gives 1.125; at y = 0.15 the factor is 0.867, so the radius
        // is about 1.515.
        float radius = 0.75f + normalizedValue * 0.75f;
        if (cursorPosition.y < radius)
        {
            float factor = 1 - cursorPosition.y / radius;
            radius = radius + radius * factor * 0.4f;
        }
        this.aimCursor.SetCursorRadius(radius);
        this.aimInfo.aimRadius = radius;
        this.aimInfo.kickForce = normalizedValue;
    }

    private Vector3 CalculateTargetPosition(TouchEvent start, TouchEvent currentDown)
    {
        Vector3 worldStart = mainCamera.ScreenToWorldPoint(start.Position + CAMERA_Z_DISTANCE);
        Vector3 worldDown = mainCamera.ScreenToWorldPoint(currentDown.Position + CAMERA_Z_DISTANCE);
        // Start minus current reverses the drag, like a slingshot, so pulling down-left aims
        // up-right. The result is clamped to x in ±5 and y in 0.15 to 4 on the z = 0 plane.
        Vector3 target = worldStart - worldDown;
        target.x = Mathf.Clamp(target.x, -5, 5);
        target.y = Mathf.Clamp(target.y, 0.15f, 4);
        target.z = 0;
        return target;
    }

    private bool ConsiderKick(TouchEvent start, TouchEvent currentDown)
	{
        // The drag threshold is 40 px multiplied by the screen scale computed in Init.
        return Vector3.Distance(start.Position, currentDown.Position) > 40*scale;
	}
}
