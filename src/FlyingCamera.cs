/*
 * Base camera that moves and rotates from start to finish each time it is enabled, then calls the
 * OnEnableCallBack hook that subclasses override. With timeScale 1 and a duration of 2.5, t grows
 * by deltaTime/2.5 each frame and reaches 1 after about 2.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class FlyingCamera : MonoBehaviour {

	[HeaderAttribute("Camera position"), Space(5)]
	public Transform start;
	public Transform finish;

	public float transitionDuration = 2.5f;

	void OnEnable(){
		StartCoroutine (Transition ());
		OnEnableCallBack ();
	}

	IEnumerator Transition(){
		float t = 0f;

		while (t < 1f) {
			t += Time.deltaTime * (Time.timeScale/transitionDuration);
			transform.position = Vector3.Lerp (start.position, finish.position, t);
			transform.rotation = Quaternion.Lerp (start.rotation, finish.rotation, t);
			yield return 0;
		}
	}
		
	public virtual void OnEnableCallBack(){
	}

}
