/*
 * Flying camera for the feeding view. When enabled, it shows the happiness bar, subscribes Eat to
 * FeedController.OnEat and prepares the meat. Each eat raises session progress and makes the
 * current cub chew, and particles spawn once progress reaches 1.
 */
using Velnotia;
using UnityEngine;

public class FeedCameraController : FlyingCamera {

	public GameObject particles;

	private float sessionProgress = 0.34f;
	private float sessionProgressDelta = .5f;

	public override void OnEnableCallBack() {
		CubInteractionUIController.Instance.SetProgressBarHappiness (sessionProgress);
		FeedController.Instance.OnEat += Eat;
		FeedController.Instance.InitMeatSprite ();
	}

	void Eat(){
		sessionProgress += sessionProgressDelta * Time.deltaTime;
		CubesManager.Instance.CurrentCub.Chew ();
		if (sessionProgress >= 1) {
			Instantiate (particles);
		}
	}

	void OnDisable(){
		sessionProgress = 0.3f;
		FeedController.Instance.OnEat -= Eat;
	}
}
