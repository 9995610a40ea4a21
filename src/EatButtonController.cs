/*
 * Hold-to-eat button. While it is pressed, the bar fills at 0.5 per second; once it is released,
 * the bar drains at 0.25 per second down toward the start value of 0.1. Reaching 1 fires
 * OnEatCompleted once per enable and, when a listener is attached, also closes the eat UI.
 * Pressing and releasing start and stop the player's eating.
 */
using System;
using UnityEngine;
using Velnotia;

public class EatButtonController : MonoBehaviour {

	public ProgressBar ProgressBar;

	private const float ProgressDelta = 1 / 2f;
	private const float _startValue = 0.1f;

	private float _sessionProgress;

	public Action OnEatCompleted;

	private bool _isIncreasing;
	private bool _isCompleted;

	void OnEnable() {
		_sessionProgress = _startValue;
		_isCompleted = false;
		_isIncreasing = false;
	}

	void Update() {

		if (_isIncreasing) {
			if (_sessionProgress >= 1.0f && !_isCompleted) {
				_isCompleted = true;
				if (OnEatCompleted != null) {
					OnEatCompleted ();
					if (EatUIController.Instance != null) 
					{
						EatUIController.Instance.Close ();
					}
				}
			} else {
				// Starting from 0.1, a continuous hold needs 0.9 / 0.5 = 1.8 seconds to reach 1.
				_sessionProgress += ProgressDelta * Time.deltaTime;
			}
		}
		else if (_sessionProgress > _startValue) {
			_sessionProgress -= ProgressDelta * Time.deltaTime/2;
		}
			
		ProgressBar.SetProgress (_sessionProgress);
	}

	public void OnDown() {
		RpgPlayerController.Instance.Eat ();
		_isIncreasing = true;
	}

	public void OnUp() {
		_isIncreasing = false;
		RpgPlayerController.Instance.EndEat ();
	}
}
