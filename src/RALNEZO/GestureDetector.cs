/*
 * Turns a stream of down, move and up touch events into tap, double-tap, scroll and fling
 * callbacks on a listener. Began records the down event and arms both tap regions, Moved leaves
 * them by distance, and Ended picks one gesture from the state built up since the press. Fling
 * speed comes from a VelocityTracker fed the camera position on every update, not the touch
 * position, and the tracker is reset after each release.
 */
using UnityEngine;

namespace RALNEZO
{
    public class GestureDetector
    {
        private const float TAP_TIMEOUT = 0.18f;
        private const float DOUBLE_TAP_TIMEOUT = 0.4f;
        private const float MIN_FLING_VELOCITY = 2f;
        private const float MAX_WORLD_FLING_VELOCITY = 23f;

        /// <summary>
        /// Not const because the constructor scales them.
        /// </summary>
        private float TAP_SLOP = 10f;
        private float DOUBLE_TAP_SLOP = 30f;

        private IGestureListener listener;

        private bool deferConfirmSingleTap;
        private bool alwaysInTapRegion;
        private bool alwaysInBiggerTapRegion;

        private TouchEvent currentDownEvent = TouchEvent.zero;
        private TouchEvent previousUpEvent = TouchEvent.zero;

        private VelocityTracker velocityTracker = new VelocityTracker();

        public GestureDetector(float scale, IGestureListener listener)
        {
            this.listener = listener;

            // Slops are distances in the units of TouchEvent.Position; a scale of 2 turns them
            // into 20 and 60.
            TAP_SLOP *= scale;
            DOUBLE_TAP_SLOP *= scale;
        }

        public void update(TouchEvent touch, Vector3 cameraPosition)
        {
            velocityTracker.addMovement(cameraPosition, touch.occurrenceTime);

            switch (touch.phase)
            {
                case UnityEngine.TouchPhase.Began:
                    cancelTaps();

                    currentDownEvent = touch;
                    alwaysInTapRegion = true;
                    alwaysInBiggerTapRegion = true;

                    listener.OnDown(touch);
                    
                    break;
                case UnityEngine.TouchPhase.Moved:
                    if (alwaysInTapRegion)
                    {
                        float distance = Vector3.Distance(touch.Position, currentDownEvent.Position);

                        // Crossing TAP_SLOP reports the first scroll on this same move; after that
                        // every move scrolls against the original down event.
                        if (distance > TAP_SLOP)
                        {
                            listener.OnScroll(currentDownEvent, touch);
                            alwaysInTapRegion = false;
                        }

                        if (distance > DOUBLE_TAP_SLOP)
                        {
                            alwaysInBiggerTapRegion = false;
                        }
                    }
                    else
                    {
                        listener.OnScroll(currentDownEvent, touch);
                    }


                    break;
                case UnityEngine.TouchPhase.Ended:
                    listener.OnUp(touch);

                    // Double tap is tested first, so a quick second tap never also reports a
                    // single tap; the checks against TouchEvent.zero skip it until a release has
                    // been recorded.
                    if (currentDownEvent != TouchEvent.zero && previousUpEvent != TouchEvent.zero && isConsideredDoubleTap(currentDownEvent, previousUpEvent, touch))
                    {
                        listener.OnDoubleTapUp(touch);
                    }
                    else if (alwaysInTapRegion && (touch.occurrenceTime - currentDownEvent.occurrenceTime) < TAP_TIMEOUT)
                    {
                        // Reached for a press that stayed within TAP_SLOP and lasted under
                        // TAP_TIMEOUT: down at 0.10 s and up at 0.25 s gives 0.15 s, a single tap.
                        listener.OnSingleTapUp(touch);
                    }
                    else
                    {
                        // Anything else may be a fling; the tracked speed is clamped to 23 units
                        // and must exceed 2 to be reported.
                        Vector3 velocity = velocityTracker.computeCurrentVelocity(MAX_WORLD_FLING_VELOCITY);

                        if (velocity.magnitude > MIN_FLING_VELOCITY)
                        {
                            listener.OnFling(currentDownEvent, touch, velocity);
                        }
                    }

                    // Kept so the next release can be compared with this one for a double tap.
                    previousUpEvent = touch;
                    velocityTracker.reset();

                    break;
            }
        }

        public void cancel()
        {

            velocityTracker.reset();

            alwaysInTapRegion = false;
            alwaysInBiggerTapRegion = false;
        }

        private void cancelTaps()
        {
            alwaysInTapRegion = false;
            alwaysInBiggerTapRegion = false;
        }

        private bool isConsideredDoubleTap(TouchEvent currentDown, TouchEvent firstUp, TouchEvent secondUp)
        {
            if (!alwaysInBiggerTapRegion)
            {
                return false;
            }

            // First release at 1.0 s and second at 1.3 s gives 0.3 s, within the 0.4 s limit, so
            // the release distance against DOUBLE_TAP_SLOP decides.
            if ((secondUp.occurrenceTime - firstUp.occurrenceTime) > DOUBLE_TAP_TIMEOUT)
            {
                return false;
            }

            return Vector3.Distance(firstUp.Position, secondUp.Position) < DOUBLE_TAP_SLOP;
        }
    }
}
