/*
 * Singleton that records play with the current cub through CubSystem when the joy bar completes.
 */
using UnityEngine;

public class JoyController : MonoBehaviour {

	public static JoyController Instance;

	public CurrentCubView _currentCubView;

	void Awake() {
		Instance = this;
	}

	public void JoyCompleted(){		
		CubSystem.PlayWithCurrentCub ();
	}
}
