/*
 * Drives the goalkeeper's reaction to a shot. StartLookAt turns the keeper each frame to face the
 * ball on the ground plane. StartWaitForBall makes Update blend the FinalIK hand effectors toward
 * the ball as it gets closer, then catch or punch it once a hand is near enough or the ball passes
 * a fixed depth. Each wait ends after one interaction, and Reset restores pose, position and IK
 * weights for the next shot.
 */
using RALNEZO;
using DG.Tweening;
using RootMotion.FinalIK;
using UnityEngine;

public class GoalkeeperView : EntityView
{
    [SerializeField] private Transform leftHandHolder;
    [SerializeField] private Transform rightHandHolder;
    [SerializeField] private FullBodyBipedIK fbbk;

    [SerializeField] private AudioClip catchSound;
    [SerializeField] private AudioClip punchSound;

    public GoalkeeperData GoalkeeperData => Data as GoalkeeperData;

    public GoalAnimationMatrix GoalAnimationMatrix { get; private set; }

    private bool waitForBall;
    /// <summary>
    /// true catches the ball on the next interaction and false punches it away; set by
    /// StartWaitForBall.
    /// </summary>
    private bool catchOrPunch;
    private bool lookAtBall;
    private BallView ballView;
    private AudioSource audioSrc;


    void Start()
    {
        GoalAnimationMatrix = GetComponent<GoalAnimationMatrix>();

        // Taken from the shared GameState, so the ball must already exist when this Start runs.
        ballView = GameManager.Instance.gameState.ball.BallView;

        audioSrc = GetComponent<AudioSource>();

        if (GoalAnimationMatrix == null)
        {
            Debug.LogError("Please attach GoalAnimationMatrix component.");
        }
    }

    void Update()
    {
        if (lookAtBall)
        {
            // Turning stops for good once the ball is within 0.75 units in depth; it does not
            // resume until StartLookAt is called again.
            if (Mathf.Abs(ballView.transform.position.z - transform.position.z) < 0.75f)
            {
                StopLookAt();
            }
            else
            {
                Vector3 dir = ballView.transform.position - transform.position;
                // Vertical offset is removed so the keeper turns only around the vertical axis and
                // never tilts.
                dir.y = 0;
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }

        if (waitForBall)
        {
            float distanceToLeftHand = Vector3.Distance(leftHandHolder.position, ballView.transform.position);
            float distanceToRightHand = Vector3.Distance(rightHandHolder.position, ballView.transform.position);

            float minDist = 0.35f;

            // Weight is 1 minus distance / 8, clamped, so the hand reaches harder as the ball
            // nears. For example, 2 units away gives 0.75, and 8 or more gives 0.
            fbbk.solver.leftHandEffector.positionWeight = Mathf.Lerp(0, 1, (1 - (Mathf.Clamp01(distanceToLeftHand / 8))));
            fbbk.solver.rightHandEffector.positionWeight = Mathf.Lerp(0, 1, (1 - (Mathf.Clamp01(distanceToRightHand / 8))));

            if (distanceToLeftHand < minDist || distanceToRightHand < minDist)
            {
                InteractWithBall(distanceToLeftHand, distanceToRightHand);
            }
            else
            {
                // Even when neither hand is close, the keeper still interacts once the ball's z is
                // above -0.5.
                if (ballView.transform.position.z > -.5f)
                {
                    InteractWithBall(distanceToLeftHand, distanceToRightHand);
                }
            }
        }
    }

    public void StartLookAt()
    {
        lookAtBall = true;
    }

    public void StopLookAt()
    {
        lookAtBall = false;
    }

    public void StartWaitForBall(bool catchOrPunch)
    {
        waitForBall = true;
        this.catchOrPunch = catchOrPunch;
    }

    public void StopWaitingForBall()
    {
        waitForBall = false;
    }

    /// <summary>
    /// Called at most once per wait, because it ends with StopWaitingForBall.
    /// </summary>
    private void InteractWithBall(float distanceToLeftHand, float distanceToRightHand)
    {
        if (catchOrPunch)
        {
            ballView.HideTrail();

            // On equal distances the ball goes to the right hand.
            if (distanceToLeftHand < distanceToRightHand)
            {
                ballView.transform.SetParent(leftHandHolder);
            }
            else
            {
                ballView.transform.SetParent(rightHandHolder);
            }

            // The ball is made kinematic before the 0.1 second tween to the hand's origin, so
            // physics does not pull it away from the parent.
            ballView.SetKinematic(true);
            ballView.transform.DOLocalMove(Vector3.zero, 0.1f, false);

            audioSrc.PlayOneShot(catchSound);

            // IK is released at once after a catch, since the ball now follows the hand instead of
            // the hand following the ball.
            fbbk.solver.leftHandEffector.positionWeight = 0;
            fbbk.solver.rightHandEffector.positionWeight = 0;
        }
        else
        {
            // After a punch, both hand weights tween to 0 over one second with DOTween, so the
            // arms relax gradually.
            DOTween.To(() => {
                return fbbk.solver.leftHandEffector.positionWeight;
            }, (x) => {
                fbbk.solver.leftHandEffector.positionWeight = x;
            }, 0, 1);

            DOTween.To(() => {
                return fbbk.solver.rightHandEffector.positionWeight;
            }, (x) => {
                fbbk.solver.rightHandEffector.positionWeight = x;
            }, 0, 1);

            audioSrc.PlayOneShot(punchSound);

            ballView.BounceBack();
        }

        StopWaitingForBall();
    }

    public void Reset()
    {
        // Needs a scene object named GoalkeeperAnchor, which is moved back to the world origin.
        var target = GameObject.Find("GoalkeeperAnchor");
        target.transform.position = Vector3.zero;

        fbbk.solver.leftHandEffector.positionWeight = 0;
        fbbk.solver.rightHandEffector.positionWeight = 0;

        PlayAnimation(AnimationType.IDDLE.ToString());

        transform.position = Vector3.zero;
        // Places the keeper at the origin facing along negative z, a 180 degree yaw.
        transform.eulerAngles = new Vector3(0, 180, 0);

        StopLookAt();
        StopWaitingForBall();
    }
}
