using UnityEngine;

namespace RALNEZO {
	/// <summary>
	/// Interface for working with the derived <code>TouchAndMouse</code>
	/// </summary>
	public interface IGestureListener
	{

		void OnDown(TouchEvent down);
		
		void OnUp(TouchEvent up);

		void OnSingleTapUp(TouchEvent tap);

		void OnDoubleTapUp(TouchEvent secondUp);

		void OnFling(TouchEvent start, TouchEvent end, Vector3 cameraVelocity);

		/// <summary>
		/// Called during a drag with the touch where the drag began and the current touch.
		/// </summary>
		void OnScroll(TouchEvent start, TouchEvent currentDown);
    }
}
