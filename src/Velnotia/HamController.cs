/*
 * Handles dragging a ham piece in the feeding view. Update raycasts from the first touch and
 * records whether a cub is under it. OnDrag stops any return motion, opens the cub's mouth and
 * moves the ham to the pointer. OnUp either feeds through FeedController and destroys the ham, or
 * eases it back to its start position and idles the cub.
 */
using System.Collections;
using UnityEngine;

namespace Velnotia {
	
	public class HamController : MonoBehaviour {

		public float timeToComeBack;

		bool _isCanEat;

		Vector3 _startPosition;
		Coroutine _coroutine;
			
		void Start(){
			_startPosition = transform.position;
		}

		void Update(){

			if (Input.touchCount != 0) {
				Touch t = Input.touches [0];
				Ray ray = Camera.main.ScreenPointToRay (t.position);
				RaycastHit hit;
				// A ray that hits nothing within 100 units leaves the previous answer unchanged.
				if (Physics.Raycast (ray, out hit, 100)) {
					_isCanEat = hit.transform.gameObject.GetComponent <CubController> () != null;
				}
			}
		}

		public void OnDrag(){

			if (_coroutine != null) {
				StopCoroutine (_coroutine);
			}

			if (CubesManager.Instance != null) {
				CubesManager.Instance.CurrentCub.OpenMouse ();
			}

			transform.position = Input.mousePosition;
		}

		public void OnUp(){
			if (_isCanEat) {
				FeedController.Instance.Eat ();
				Destroy (gameObject);
			} else {
				_coroutine = StartCoroutine (Transition ());
				if (CubesManager.Instance != null) {
					CubesManager.Instance.CurrentCub.Idle ();
				}
			}
		}

		IEnumerator Transition(){
			float t = 0f;

			while (t < 1f) {
				t += Time.deltaTime * (Time.timeScale/timeToComeBack);
				transform.position = Vector3.Lerp (transform.position, _startPosition, t);
				yield return 0;
			}
		}
	}
}
