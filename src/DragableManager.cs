/*
 * Exposes a public OnDrag method whose empty body does nothing when called.
 */
using UnityEngine;

public class DragableManager : MonoBehaviour {

	public void OnDrag(){

	}

}
