/*
 * Tracks a two-finger gesture: it starts when exactly two touches arrive, reports each later frame
 * as a pinch, and ends as soon as the touch count changes or either finger lifts or is cancelled.
 */
using UnityEngine;

namespace RALNEZO
{
    public class PinchGestureDetector
    {
        private IPinchGestureListener listener;

        private bool gestureInProcess = false;
        private Touch first;
        private Touch second;

        public PinchGestureDetector(IPinchGestureListener listener)
        {
            this.listener = listener;
        }

        public void update(Touch[] touches)
        {
            if (!gestureInProcess)
            {
                if (touches != null && touches.Length == 2)
                {
                    first = touches[0];
                    second = touches[1];
                    gestureInProcess = true;
                    listener.OnTwoFingersDown(first, second);
                }
            } else if(touches == null || touches.Length > 2 || touches.Length < 2 || touches[0].phase == TouchPhase.Ended || touches[0].phase == TouchPhase.Canceled || 
                        touches[1].phase == TouchPhase.Ended || touches[1].phase == TouchPhase.Canceled)
            {
                gestureInProcess = false;
                listener.OnPinchEnd();
            } else
            {
                // first and second stay the touches from the start, so the listener can compare
                // them with the current pair.
                listener.OnPinch(first, second, touches[0], touches[1]);
            }
        }

        public void cancel()
        {
            // Drops the gesture without calling OnPinchEnd.
            gestureInProcess = false;
        }
    }
}
