/*
 * Runs a photo mode around the player. EnterBooth pauses the game, swaps the main canvas and
 * camera for the booth canvas and an orbital camera aimed at the player, and starts in orbital
 * mode. Tripod mode drops a tripod in front of the player, which can be dragged over ground-layer
 * colliders with the mouse while orbiting is paused; PlaceBtn then makes the tripod's own camera
 * the active view. TakePic renders the active camera into a 400x400 texture and shows it as a
 * sprite. EnterBooth must run first, because it caches the _tc and _ocam references that the other
 * methods and the drag handling use.
 */
using System.Collections.Generic;
using UnityEngine;
using Velnotia;
using Velnotia.Notifications;
using System.IO;

public class PhotoBoothController : MonoBehaviour {
	public static PhotoBoothController I;
	public Canvas mainCanvas;
	public Canvas boothCanvas;
	public Camera orbitalCamera;
	public Camera mainCam;
	public GameObject tripod;
	public UnityEngine.UI.Button placeBtn;
	public UnityEngine.UI.Image camFocus;
	public GameObject orbitModBtn;
	public GameObject tripodModBtn;
	public GameObject picsPanel;
	public UnityEngine.UI.Image picData;

	/// <summary>
	/// Looked up from the tripod in EnterBooth; null until then.
	/// </summary>
	TripodController _tc;
	public LayerMask groundMask;
	/// <summary>
	/// Camera that TakeScreenShot renders from; EnableOrbitalMode sets it to the orbital camera and
	/// PlaceBtn sets it to the tripod camera.
	/// </summary>
	Camera _currentCam;

	GameObject _mainCam;
	GE_OrbitCamera _ocam;

	bool _inBooth;

	/// <summary>
	/// True from a mouse press that hit the tripod until the button is released; while it is true,
	/// Update moves the tripod with the cursor.
	/// </summary>
	bool _hitTarget;

	/// <summary>
	/// Last captured texture, kept so the next capture can destroy it and its sprite.
	/// </summary>
	Texture2D _screenShot;

	void PauseGame() {
		GameController.Instance.PauseWithoutTime();
	}
		
	void ResumeGame() {
		GameController.Instance.ResumeWithourTime();
	}

	public void EnterBooth() {
		_inBooth = true;
		_tc = tripod.GetComponent<TripodController>();
		PauseGame();
		mainCanvas.gameObject.SetActive(false);
		boothCanvas.gameObject.SetActive(true);
		mainCam.gameObject.SetActive(false);
		orbitalCamera.gameObject.SetActive(true);

		_ocam = orbitalCamera.GetComponent<GE_OrbitCamera>();
		_ocam.m_Target = RpgPlayerController.Instance.transform;

		orbitModBtn.SetActive(true);
		tripodModBtn.SetActive(false);

		// Runs after _tc is assigned, because EnableOrbitalMode uses _tc.
		EnableOrbitalMode();
	}

	public void LeaveBooth() {
		_inBooth = false;
		ResumeGame();
		mainCanvas.gameObject.SetActive(true);
		boothCanvas.gameObject.SetActive(false);
		mainCam.gameObject.SetActive(true);
		orbitalCamera.gameObject.SetActive(false);

		// Puts the tripod back in its unplaced state (hidden, body shown, own camera off, collider
		// on), so the next visit starts clean.
		tripod.SetActive(false);
		_tc.tripodCam.gameObject.SetActive(false);
		_tc.tripodBody.SetActive(true);
		tripod.GetComponent<Collider>().enabled = true;
	}

	public void EnableTripodMode() {
		placeBtn.gameObject.SetActive(true);

		Transform player = RpgPlayerController.Instance.transform;
		Vector3 pos = player.position;
		// The tripod appears 1.5 units ahead of the player along the player's facing.
		pos += player.forward * 1.5f;
		tripod.SetActive(true);
		tripod.transform.position = pos;
		camFocus.gameObject.SetActive(false);

		// The collider has to be on so the HitTripod raycast can pick up the tripod for dragging.
		tripod.GetComponent<Collider>().enabled = true;
	}

	public void EnableOrbitalMode() {
		tripod.SetActive(false);
		placeBtn.gameObject.SetActive(false);
		camFocus.gameObject.SetActive(true);

		_tc.tripodCam.gameObject.SetActive(false);
		_tc.tripodBody.SetActive(true);
		orbitalCamera.gameObject.SetActive(true);
		_currentCam = orbitalCamera;
	}

	public void PlaceBtn() {
		orbitalCamera.gameObject.SetActive(false);
		_tc.tripodCam.gameObject.SetActive(true);
		_tc.tripodBody.SetActive(false);
		_currentCam = _tc.tripodCam;
		// With the collider off, a placed tripod can no longer be grabbed by HitTripod.
		tripod.GetComponent<Collider>().enabled = false;

		placeBtn.gameObject.SetActive(false);
		camFocus.gameObject.SetActive(true);
	}

	void Update() {
		if (!_inBooth)
			return;
			
		if (Input.GetMouseButtonDown(0)) {
			// A drag starts only when the press lands on an object with a TripodController; the
			// orbit camera is turned off so the same drag does not also rotate the view.
			if (HitTripod() != null) {
				_hitTarget = true;
				_ocam.enabled = false;
			}
		}

		if (Input.GetMouseButton(0)) {
			if (_hitTarget) {
				Vector3 terrainPos = Vector3.zero;
				// The tripod follows the ground point under the cursor and turns toward the
				// player; y is zeroed so it stays upright.
				if (HitTerrain(ref terrainPos)) {
					tripod.transform.position = terrainPos;
					Vector3 toCharacter = RpgPlayerController.Instance.transform.position - tripod.transform.position;
					toCharacter.y = 0;
					tripod.transform.forward = toCharacter;
				}
			}
		}

		// Any release turns orbiting back on, even if no drag was started.
		if (Input.GetMouseButtonUp(0)) {
			_hitTarget = false;
			_ocam.enabled = true;
		}
	}

	public void TakePic() {
		picsPanel.SetActive(true);
		StartCoroutine(TakeScreenShot());
	}

	System.Collections.IEnumerator TakeScreenShot() {
		// Waiting for the end of the frame makes the capture run after the frame has finished
		// rendering.
		yield return new WaitForEndOfFrame();

		RenderTexture rt = new RenderTexture(400, 400, 24);
		_currentCam.targetTexture = rt;
		// The previous sprite and texture are destroyed before new ones are made, so repeated
		// captures do not pile up.
		if (_screenShot != null) {
			Destroy(picData.sprite);
			Destroy(_screenShot);
		}
		_screenShot = new Texture2D(400, 400, TextureFormat.RGB24, false);
		// The camera draws into rt, and ReadPixels then copies from whichever RenderTexture is
		// active, which is why rt is set active here.
		_currentCam.Render();
		RenderTexture.active = rt;
		_screenShot.ReadPixels(new Rect(0, 0, 400, 400), 0, 0);
		_screenShot.Apply();
		// Clearing the target and the active texture sends the camera back to the screen before rt
		// is destroyed.
		_currentCam.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);

		string filename = "screen.png";

		// The sprite covers the whole texture, with its pivot at the bottom-left corner.
		picData.sprite = Sprite.Create(_screenShot, new Rect(0, 0, 400, 400), new Vector2(0.0f, 0.0f));
	}

	TripodController HitTripod() {
		RaycastHit hit;
		// The ray is cast from the orbital camera through the cursor; null comes back on a miss or
		// when the first object hit has no TripodController.
		Ray ray = orbitalCamera.ScreenPointToRay(Input.mousePosition);
		if (Physics.Raycast(ray, out hit)) {
			return hit.transform.GetComponent<TripodController>();
		}
		return null;
	}

	bool HitTerrain(ref Vector3 terrainPos) {
		RaycastHit hit;
		Ray ray = orbitalCamera.ScreenPointToRay(Input.mousePosition);
		// The ray only hits groundMask layers within 200 units; on a miss, terrainPos is left
		// unchanged.
		if (Physics.Raycast(ray, out hit, 200.0f, groundMask)) {
			terrainPos = hit.point;
			return true;
		}
		return false;
	}
}
