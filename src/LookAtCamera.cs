using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	public LookAtCamera () {
	}

	/// <summary>
	/// Runs after camera movement in Update, so the facing matches this frame.
	/// </summary>
	private void LateUpdate () {
		if (Camera.main != null) {
			// Copies the camera's local rotation, which matches its world rotation only when the
			// camera has no rotated parent.
			transform.rotation = Camera.main.transform.localRotation;
		}
	}
}
