/*
 * Flying camera for the play interaction that updates a happiness bar every frame. While any touch
 * is held, progress climbs and the cub shows joy. Otherwise progress decays until the bar
 * completes. Reaching 1 shows particles and ends the joy. OnDisable resets progress and particles
 * for the next session.
 */
using System;
using UnityEngine;

public class HappinessInteractionCameraController : FlyingCamera {
	public GameObject particles;

	public Action OnProgressBarCompleted;

	float happinnessDelta = 1f/3f;
	float sessionProgress = 0.3f;
	bool _isBarCompleted;

	void Update(){

		if (Input.touchCount > 0) {
			UpdateProgressBar (true);
		} else {
			UpdateProgressBar (false);
		}
	}

	void UpdateProgressBar(bool isTouched){
		if (isTouched) {
			Velnotia.CubesManager.Instance.CurrentCub.Joy ();
			// At a third per second, progress goes from the starting 0.3 to 1 after about 2.1
			// seconds of holding.
			sessionProgress += happinnessDelta * Time.deltaTime;
		} else if (sessionProgress > 0f && !_isBarCompleted) {
			Velnotia.CubesManager.Instance.CurrentCub.EndJoy (false);
			sessionProgress -= happinnessDelta * Time.deltaTime;
		}

		Velnotia.CubInteractionUIController.Instance.SetProgressBarHappiness (sessionProgress);


		if (sessionProgress >= 1f) {
			particles.SetActive (true);
			Velnotia.CubesManager.Instance.CurrentCub.EndJoy (true);

			// _isBarCompleted limits JoyCompleted to one call per enable, while
			// OnProgressBarCompleted fires on every frame that progress stays at or above 1.
			if (!_isBarCompleted) {
				JoyController.Instance.JoyCompleted ();
			}

			_isBarCompleted = true;

			if (OnProgressBarCompleted != null) {
				OnProgressBarCompleted ();
			}
		}
	}

	void OnDisable(){
		particles.SetActive (false);
		_isBarCompleted = false;
		sessionProgress = 0.3f;
	}

}
