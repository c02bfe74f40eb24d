using UnityEngine;

public class LookAtCamera : MonoBehaviour {

	/// <summary>
	/// Runs after camera movement in Update, so the facing matches this frame.
	/// </summary>
	private void LateUpdate () {
		if (Camera.main != null) {
			// Copies the camera's world rotation, so a rotated parent such as a camera rig counts.
			transform.rotation = Camera.main.transform.rotation;
		}
	}
}
