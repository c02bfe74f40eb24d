using UnityEngine;

public class AimInfo
{
    public Vector3 startPosition;
    public Vector3 target;
    public float aimRadius;
    // Slider strength 0..1.
    public float kickForce;
    public float startVelocity;
    public int tier;
    // When set, replaces the keeper animation picked for the shot.
    public GoalkeeperAnimation debugAnimation;
}
