/*
 * Shows the home actions panel while the player is inside this trigger and hides it on exit. It
 * skips both steps when that panel's controller has no instance.
 */
using Velnotia;
using UnityEngine;

public class LayDownTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other){

		if (RpgUtils.IsPlayer (other.gameObject)) {
			if (HomeActionsUIController.Instance != null) {
				HomeActionsUIController.Instance.SetActionsPanel (true);
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (RpgUtils.IsPlayer (other.gameObject)) {
			if (HomeActionsUIController.Instance != null) {
				HomeActionsUIController.Instance.SetActionsPanel (false);
			}
		}
	}

}
