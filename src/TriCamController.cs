/*
 * While the left mouse button is held, turns this object's local rotation by the mouse movement.
 * Horizontal motion changes yaw, vertical motion changes pitch, and pitch is kept within ±40
 * degrees.
 */
using UnityEngine;

public class TriCamController : MonoBehaviour {

	private Vector3 _lastPos;
	private Vector3 _localRot = Vector3.zero;
	const float CLAMP_ANG = 40f;

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			// Storing the press position stops the first drag frame from jumping.
			_lastPos = Input.mousePosition;
		}

		if (Input.GetMouseButton(0)) {
			Vector3 currPos = Input.mousePosition;
			Vector3 delta = currPos - _lastPos;
			_lastPos = currPos;
			float dpi = Screen.dpi;
			// Screen.dpi can be 0 when the density is unknown, so 96 is used to avoid dividing by
			// zero.
			if (dpi == 0) {
				dpi = 96f;
			}
			// Movement is turned into inches and then into degrees at 20 per inch: at 96 dpi, a
			// 48-pixel move is 0.5 inch, which gives 10 degrees.
			delta /= dpi;
			delta *= 20f;

			// Moving the mouse up lowers x, and moving it right raises y.
			_localRot.x -= delta.y;
			_localRot.y += delta.x;
			if (_localRot.x < -CLAMP_ANG)
				_localRot.x = -CLAMP_ANG;
			if (_localRot.x > CLAMP_ANG)
				_localRot.x = CLAMP_ANG;

			transform.localRotation = Quaternion.Euler(_localRot);
		}
	}
}
