using UnityEngine;

namespace RALNEZO
{
    public class TouchEvent
    {
        /// <summary>
        /// Placeholder for "no event"; compared by reference.
        /// </summary>
        public static readonly TouchEvent zero = new TouchEvent(Vector3.zero, KeyCode.None, TouchPhase.Began, 0f);

        /// <summary>
        /// Screen position in pixels.
        /// </summary>
        public Vector3 Position { get; private set; }

        public KeyCode key;
        public TouchPhase phase;
        public float occurrenceTime;

        public TouchEvent(Vector3 position, KeyCode key, TouchPhase phase, float occurrenceTime)
        {
            Position = position;
            this.key = key;
            this.phase = phase;
            this.occurrenceTime = occurrenceTime;
        }
    }
}
