using UnityEngine;

/// <summary>
/// A kick and its outcome; a class, since the ball and the result are filled in after it is
/// handed on.
/// </summary>
public class ShootResult
{
    public Vector3 startPosition;
    public Vector3 target;
    public Vector3 velocity;
    public float startVelocity;

    public bool isInSaveRange;
    public bool throwDirection;
    public bool shouldWait;
    public bool shouldSave;

    public bool touchedGoalGrass;
    public bool poleBounce;
    public bool crossbarBounce;

    public GoalkeeperAnimation animation;

    /// <summary>
    /// A goal is the ball having touched the grass inside the goal.
    /// </summary>
    public bool isGoal
    {
        get { return touchedGoalGrass; }
    }
}
