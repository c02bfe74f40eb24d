/*
 * Plays one kick: it launches the ball, times and starts the keeper's animation, and waits for
 * that animation to end.
 */
using System.Collections;
using UnityEngine;

public class PlaybackRoutine
{
	public const float WAIT_TIME = 0.2f;

    public static IEnumerator Play(GoalkeeperView goalkeeper, GoalView goal, BallView ball, ShootResult shoot)
    {
        ball.Kick(shoot);

        if (shoot.animation != null)
        {
            string state = shoot.animation.animation.ToString();

            var flightTime = BallData.CalculateFlightTime(Vector3.Distance(shoot.startPosition, shoot.target), shoot.velocity);

            if (shoot.shouldSave)
            {
	            // The dive starts catchDelay seconds before the ball arrives. For example, a 0.9 s
	            // flight with a catchDelay of 0.2 waits 0.7 s.
	            float startDelay = Mathf.Max(0f, flightTime - shoot.animation.catchDelay);
	            yield return new WaitForSeconds(startDelay);
            }
            else if (shoot.animation.wait)
            {
                yield return new WaitForSeconds(WAIT_TIME);
            }

            if (shoot.animation.lookAt)
            {
    	        goalkeeper.StartLookAt();
            }

            if (shoot.shouldSave)
            {
	            // Waiting for the ball is set up before the animation starts playing.
	            goalkeeper.StartWaitForBall(shoot.animation.catchOrPunch);
            }

            goalkeeper.PlayAnimation(state);
            
            yield return goalkeeper.WaitForAnimationEnd(state, 0);
        }

        yield return null;
    }
}
