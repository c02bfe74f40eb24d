using UnityEngine;

namespace RALNEZO {
	/// <summary>
	/// Interface for working with the <code>TouchAndMouse</code> pinch event
	/// </summary>
	public interface IPinchGestureListener
	{
		void OnTwoFingersDown(Touch first, Touch second);
		
		void OnPinch(Touch first, Touch second, Touch currentFirst, Touch currentSecond);

		void OnPinchEnd();
	}
}
