/*
 * Estimates velocity from successive positions by keeping running averages of displacement and
 * elapsed time, each new sample averaged half-and-half with the previous average.
 */
using UnityEngine;

namespace RALNEZO
{
    public class VelocityTracker
    {
        private Vector3 averageScreenDisplacement;
        private float averageDeltaTime;
        private float lastOccurrenceTime;

        private Vector3 previousPosition = Vector3.zero;
        private Vector3 lastPosition = Vector3.zero;

        public void addMovement(Vector3 position, float occurrenceTime)
        {
            if (position != lastPosition)
            {
                // A zero lastPosition means no earlier sample, so the first position only sets the
                // baseline.
                if (lastPosition != Vector3.zero)
                {
                    if (averageScreenDisplacement != Vector3.zero)
                    {
                        // Displacements of (2,0,0) then (4,0,0) average to (3,0,0); older samples
                        // fade by half each step.
                        averageScreenDisplacement = (averageScreenDisplacement + (position - lastPosition)) / 2f;
                    }
                    else
                    {
                        averageScreenDisplacement = position - lastPosition;
                    }

                    if (averageDeltaTime != 0)
                    {
                        averageDeltaTime = (averageDeltaTime + (occurrenceTime - lastOccurrenceTime)) / 2f;
                    }
                    else
                    {
                        averageDeltaTime = occurrenceTime - lastOccurrenceTime;
                    }
                }

                previousPosition = lastPosition;
                // The time is only taken when the position changes, so a delta spans any frames
                // spent standing still.
                lastOccurrenceTime = occurrenceTime;
            }

            lastPosition = position;
        }

        public Vector3 computeCurrentVelocity(float maxVelocity)
        {
            if (averageDeltaTime == 0 || averageScreenDisplacement == Vector3.zero)
            {
                return Vector3.zero;
            }

            // With (3,0,0) over 0.05 s the speed is 60, which ClampMagnitude cuts to maxVelocity
            // while keeping the direction.
            return Vector3.ClampMagnitude(averageScreenDisplacement / averageDeltaTime, maxVelocity);
        }

        public void reset()
        {
            previousPosition = Vector3.zero;
            lastPosition = Vector3.zero;
            averageScreenDisplacement = Vector3.zero;
            averageDeltaTime = 0;
            lastOccurrenceTime = 0;
        }
    }
}
