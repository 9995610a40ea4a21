/*
 * Destroys its own game object five seconds after it starts.
 */
using UnityEngine;

public class JoyEffect : MonoBehaviour {

	void Start () {
		Destroy (gameObject, 5f);
	}
}
