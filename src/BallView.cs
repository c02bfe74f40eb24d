/*
 * Drives one kick's flight, its sounds and its outcome flags. Kick either gives the shot to the
 * physics engine or, for a strongly off-centre kickPoint.x, moves a kinematic body along a
 * scripted curve in FixedUpdate until it nears the goal and returns to physics. FixedUpdate and
 * the collision and trigger callbacks set touchedGoalGrass, poleBounce and crossbarBounce, which
 * GameState copies after playback, plus the internal missed flag. Reset clears all of them for the
 * next kick.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LeagueMaterial
{
    public int leagueId;

    public Material material;
}

public class BallView : RALNEZO.EntityView
{

    [HideInInspector]
    public Vector3 kickPoint;
    [HideInInspector]
    public float deltaTime;

    [HideInInspector]
    public bool touchedGoalGrass = false;
    [HideInInspector]
    public bool poleBounce = false;
    [HideInInspector]
    public bool crossbarBounce = false;

    [SerializeField]
    private List<LeagueMaterial> materials = new List<LeagueMaterial>();

    public Material defaultMaterial;

    private Dictionary<int, Material> materialsDict = new Dictionary<int, Material>();

    [SerializeField]
    AudioClip kickSound, grassBounceSound, metalBounceSound, netBounceSound;

    Rigidbody rigid;
    TrailRenderer trail;
    AudioSource audioSrc;

    Vector3 shootVelocity;
    Vector3 shootDirection;
    Vector3 shootDirectionNormalized;
    bool isKicked = false;
    bool isCatched = false;
    Vector3 startPosition;
    float z;
    float arcHeight;
    bool missed = false;

    float kickForce;

    public BallData BallData
    {
        get
        {
            return Data as BallData;
        }
    }

    public override void Awake()
    {
        base.Awake();

        foreach (var mat in materials)
        {
            // Dictionary.Add throws if two entries share a leagueId.
            materialsDict.Add(mat.leagueId, mat.material);
        }
    }

    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        trail = GetComponent<TrailRenderer>();
        audioSrc = GetComponent<AudioSource>();

        // Reset uses rigid and trail, so it has to run after the component lookups.
        Reset();
    }

    public void Kick(ShootResult shoot)
    {
        PlaySound(kickSound);
        FXManager.Instance.PlayBallHit(transform.position);

        // This maps a start speed of 18 to 22 onto 0 to 1, so a speed of 20 gives 0.5.
        kickForce = (shoot.startVelocity - BallData.MIN_VELOCITY) / 4f;

        // A sideways kickPoint beyond 20 takes the scripted curved path; any other kick gets a
        // single velocity impulse.
        if (Mathf.Abs(kickPoint.x) > 20)
        {               
            shootVelocity = shoot.velocity;
            shootDirection = shoot.target - shoot.startPosition;
            shootDirectionNormalized = shootDirection.normalized;

            startPosition = shoot.startPosition;
            z = startPosition.z;

            isKicked = true;
            rigid.isKinematic = true;

            // For example, kickPoint (30, 0, 0) gives an arc height of 0.3.
            arcHeight = kickPoint.magnitude/ 100f;
        }
        else
        {
            rigid.isKinematic = false;

            // A kick struck above centre toward a low target loses its vertical speed and stays on
            // the ground.
            if ((kickPoint.y > 0) && (shoot.target.y <= 0.4f))
            {
                shoot.velocity.y = 0;
            }
                       
            rigid.AddForce(shoot.velocity, ForceMode.VelocityChange);
        }
    }

    public void FixedUpdate()
    {
        if (isKicked && !isCatched)
        {
            z += shootVelocity.z * Time.deltaTime;
            // t is the fraction of the way from startPosition.z to z = 0. Starting from -11,
            // reaching -5.5 gives t = 0.5.
            float t = Mathf.Clamp((startPosition.z - z) / startPosition.z, 0f, 1f);

            Quaternion spin = Quaternion.Euler(0f, Mathf.Sign(kickPoint.x) * 360f * 40f * (1 - kickForce * 0.1f) * Time.deltaTime, 0f);
            rigid.MoveRotation(rigid.rotation * spin);
            // The position is a straight line to the target plus a bulge that peaks at t = 0.5 and
            // is zero at both ends. The bulge points along world up turned 80 degrees about the
            // shot toward the side of kickPoint.x, and harder kicks bend less.
            rigid.MovePosition(startPosition + ((shootDirection) * t) +  (1 - kickForce) * (arcHeight * (Quaternion.AngleAxis(Mathf.Sign(kickPoint.x) * 80, shootDirection) * Vector3.up) * Mathf.Sin(t * Mathf.PI)));

            // At 85% of the way the scripted path ends and physics carries the ball for the rest
            // of the flight.
            if (t >= 0.85f)
            {
                isKicked = false;
                rigid.isKinematic = false;

                Vector3 exitDirection;

                if (kickForce < 0.8f)
                {                    
                    exitDirection = (shootDirectionNormalized - (0.4f * arcHeight) * (Quaternion.AngleAxis(Mathf.Sign(kickPoint.x) * 80, shootDirection) * Vector3.up));
                }
                else
                {
                    exitDirection = (shootDirectionNormalized);
                }

                // m scales the exit impulse so that its forward component equals shootVelocity.z.
                float m = shootVelocity.z / exitDirection.normalized.z;

                rigid.AddForce(exitDirection.normalized * m, ForceMode.VelocityChange);
            }         
        }

        if (!touchedGoalGrass && !missed)
        {
            // A miss is counted when the ball passes z 0.6 outside SAVE_RECT, is behind z 0 after
            // being caught, or moves backward after hitting the frame. A goal or an earlier miss
            // stops this check, so this branch plays the sad sound only once.
            if (((rigid.position.z > 0.6f && !GoalAnimationMatrix.SAVE_RECT.Contains(rigid.position)) || (rigid.position.z < 0f && isCatched)
                || ((poleBounce || crossbarBounce) && (rigid.velocity.z < 0))))
            {
                // A slow rebound off the frame gets an extra backward push of 1.
                if ((poleBounce || crossbarBounce) && (rigid.velocity.z > -0.5))
                {
                    rigid.velocity += new Vector3(0, 0, -1);
                }

                missed = true;

                FXManager.Instance.PlaySadSound();
            }
        }
    }

    public void SetKinematic(bool isKinematic)
    {
        // The caught flag and kinematic mode change together, and a caught ball is no longer moved
        // by the scripted path.
        isCatched = isKinematic;
        rigid.isKinematic = isKinematic;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Impacts with a relative speed of 2 or less play no sound and set no flag.
        if (collision.relativeVelocity.magnitude > 2)
        {
            if (collision.transform.tag == "Grass")
            {
                PlaySound(grassBounceSound);
            }
            else if (collision.transform.tag == "Metal")
            {
                PlaySound(metalBounceSound);

                // Metal within 3.5 of centre and above height 2.3 counts as the crossbar; any
                // other metal counts as a post.
                if (Mathf.Abs(rigid.position.x) <= 3.5f && rigid.position.y > 2.3f)
                {
                    crossbarBounce = true;
                }
                else
                {
                    poleBounce = true;
                }
            }
            else if (collision.transform.tag == "Net")
            {
                // Contact with the net keeps only 30% of the ball's speed.
                rigid.velocity *= 0.3f;
            } 
            else if (collision.transform.tag == "Ads")
            {
                PlaySound(metalBounceSound);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "GoalGrass" && !touchedGoalGrass && !missed)
        {
            // A ball counts as a goal only if it is inside SAVE_RECT, and only once per kick.
            if (GoalAnimationMatrix.SAVE_RECT.Contains(rigid.position))
            {
                touchedGoalGrass = true;
                FXManager.Instance.PlayApplauseSound();
            }
        }
    }

    public void BounceBack()
    {
        isCatched = true;
        rigid.isKinematic = false;
        missed = true;
        FXManager.Instance.PlaySadSound();

        // The velocity is mirrored in z and halved, and z is forced backward, with values between
        // -0.5 and 0 raised to -1. For example, (2, 1, 10) becomes (1, 0.5, -5).
        var velocity = Vector3.Reflect(rigid.velocity, Vector3.forward) * 0.5f;
        velocity.z = -Mathf.Abs(velocity.z);
        if (velocity.z > -0.5f)
        {
            velocity.z = -1f;
        }

        rigid.velocity = velocity;
    }

    public void HideTrail()
    {
        trail.enabled = false;
    }

    public void Reset()
    {
        transform.SetParent(null);
        transform.position = new Vector3(0, 0.1f, -11f);
        transform.rotation = UnityEngine.Random.rotation;

        shootVelocity = Vector3.zero;

        isKicked = false;
        isCatched = false;
        poleBounce = false;
        crossbarBounce = false;

        missed = false;

        rigid.velocity = Vector3.zero;
        rigid.angularVelocity = Vector3.zero;
        rigid.isKinematic = false;

        trail.enabled = true;
        trail.Clear();

        touchedGoalGrass = false;

        kickPoint = Vector3.zero;

        arcHeight = 0;
    }

    public void SetBallLeague(int leagueId)
    {
        if (materialsDict.ContainsKey(leagueId))
        {
            transform.GetComponent<Renderer>().material = materialsDict[leagueId];
        }
        else
        {
            // League ids with no inspector entry fall back to defaultMaterial.
            transform.GetComponent<Renderer>().material = defaultMaterial;
        }
    }

    void PlaySound(AudioClip clip)
    {
        audioSrc.PlayOneShot(clip);
    }
}
