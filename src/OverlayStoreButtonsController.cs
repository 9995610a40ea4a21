/*
 * Activates the overlay at the given index, deactivates the others and skips null entries, then
 * stores that overlay as CurrentObject. An index at or past the array length logs an error and
 * clears CurrentObject.
 */
using UnityEngine;

public class OverlayStoreButtonsController : MonoBehaviour {

	public GameObject[] overlays; 


	public GameObject CurrentObject { 
		get; 
		private set; 

	}	



	public void SetActiveOverlay(int index){
		if (overlays.Length <= index) {
			Debug.LogError ("Current index: " + index + " is greater than array lenght");
			CurrentObject = null;
			return;
		}

		for (int a = 0; a < overlays.Length; a++) {
			if (overlays [a] != null) {
				overlays [a].SetActive (a == index);
			}
		}
		CurrentObject = overlays [index];
	}
}
