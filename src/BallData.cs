/*
 * Projectile math for a shot: it aims a ball of fixed launch speed at a point on the z = 0 plane,
 * times its flight, and finds where an arc crosses that plane.
 */
using RALNEZO;
using System;
using UnityEngine;

public class BallData : SceneEntity
{
	public const float MIN_VELOCITY = 18f;
    public const float MAX_VELOCITY = 22f;

    public const float BALL_RADIUS = 0.15f;

    /// <summary>
    /// This is the positive gravity magnitude, which is 9.81 under Unity's default gravity.
    /// </summary>
    static float gravity
    {
        get { return -Physics.gravity.y; }
    }

    public BallView BallView
    {
        get
        {
            return View as BallView;
        }
    }

    public void Reset()
    {
        if (BallView != null)
        {
            BallView.Reset();
        }
    }

    public Vector3 PositionAtZ(Vector3 position0, Vector3 velocity)
    {
        // This is the height where the arc crosses z = 0. The flight time there is -z0/vz,
        // substituted into y0 + vy*t - g*t*t/2.
        float y = position0.y + position0.z * (velocity.y / -velocity.z) - gravity * position0.z * position0.z * 0.5f / (velocity.z * velocity.z);

        float cz = -(gravity * 0.5f) / (velocity.z * velocity.z);
        float dz = velocity.y / velocity.z;
        float ez;

        float pz = -dz / (2 * cz);

        cz = -(gravity * 0.5f) / (velocity.x * velocity.x);
        dz = velocity.y / velocity.x;
        ez = position0.y - y;

        float discriminant = dz * dz - 4 * cz * ez;

        float vx0Coef;

        // pz is the forward distance to the arc's apex. Comparing it with the distance to z = 0
        // selects which root of cz*x*x + dz*x + ez = 0 is returned as x.
        if (pz < -position0.z)
        {
            vx0Coef = (2f * ez / (-dz + (Mathf.Sign(velocity.x) * Mathf.Sqrt(discriminant))));
        }
        else
        {
            vx0Coef = (2f * ez / (-dz - (Mathf.Sign(velocity.x) * Mathf.Sqrt(discriminant))));
        }


        return new Vector3(vx0Coef, y, 0);
    }

    public static Vector3 CalculateVelocityVector(Vector3 start, Vector3 destination, float v0)
    {
        float height = destination.y;
        float distance = -start.z;
        float side = destination.x;
        // The start is treated as height 0 and the target as lying on z = 0. X is the ground
        // distance combining depth and sideways offset.
        float X = Mathf.Sqrt(distance * distance + side * side);

        var X_squared = X*X;
        var v0_squared = v0*v0;
        var v0_quad = v0_squared*v0_squared;
        // The minus sign takes the lower of the two launch angles. With start z -11, a target at
        // the origin and v0 20, this gives about 7.8 degrees. If v0 cannot reach the target, the
        // square root is NaN.
        var D = gravity*(gravity*X_squared + 2*height*v0_squared);

        // Get the required angle theta to hit our target
        var theta = Mathf.Atan((v0_squared - Mathf.Sqrt(v0_quad - D)) / (gravity*X)) * Mathf.Rad2Deg;

        // Get required angle phi so the projectile can go in that direction.
        var phi = Mathf.Atan(side / distance) * Mathf.Rad2Deg;

        // Setup our rotation about the x-axis by our launch angle theta
        var thetaRot = Quaternion.Euler(-theta, phi, 0f);

        // Rotate our forward vector by theta, and then by the direction vector to get the new direction
        var finalRot = thetaRot * Vector3.forward;

        return finalRot * v0;
    }

    public static float CalculateFlightTime(float distance, Vector3 velocity)
    {
        return distance / velocity.z;
    }

    protected override Type GetViewType()
    {
        return typeof(BallView);
    }
}
