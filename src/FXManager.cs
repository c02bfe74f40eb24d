/*
 * Plays goal, ball-hit and crowd effects from one scene object. Visual effects are child objects
 * retriggered by toggling their active state, and the three crowd clips share the single
 * AudioSource fetched in Start.
 */
using UnityEngine;

public class FXManager : Singleton<FXManager>
{
    [SerializeField] private GameObject flaresAfterShot;
    [SerializeField] private GameObject confetti;
    [SerializeField] private GameObject ballHit;

    [SerializeField] private AudioClip crawdCheer;
    [SerializeField] private AudioClip crawdApplause;
    [SerializeField] private AudioClip crawdSad;

    private AudioSource audioSrc;

    void Start()
    {
        audioSrc = GetComponent<AudioSource>();
    }

    public void PlayGoalFX()
    {
        // Deactivating first makes SetActive(true) re-enable the object even when it is already
        // active, restarting whatever it plays on enable.
        flaresAfterShot.SetActive(false);
        flaresAfterShot.SetActive(true);

        confetti.SetActive(false);
        confetti.SetActive(true);
    }

    public void PlayBallHit(Vector3 position)
    {
        ballHit.transform.position = position;

        ballHit.SetActive(false);
        ballHit.SetActive(true);
    }

    public void PlayCheerSound(float delay = 0)
    {
        // All crowd sounds share one source, so setting a new clip replaces any crowd sound still
        // playing; delay is in seconds.
        audioSrc.clip = crawdCheer;
        audioSrc.PlayDelayed(delay);
    }

    public void PlayApplauseSound(float delay = 0)
    {
        audioSrc.clip = crawdApplause;
        audioSrc.PlayDelayed(delay);
    }

    public void PlaySadSound(float delay = 0)
    {
        audioSrc.clip = crawdSad;
        audioSrc.PlayDelayed(delay);
    }
}
