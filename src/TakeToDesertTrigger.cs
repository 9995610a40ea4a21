/*
 * Opens the bundle scene list when the player enters this trigger, and leaving it does nothing.
 * SetView opens or closes the total progress bar, coins and player bar panels as a group. It skips
 * any panel whose controller has no instance.
 */
using Velnotia;
using UnityEngine;

public class TakeToDesertTrigger : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (RpgUtils.IsPlayer (other.gameObject)) {
			BundleListViewController.I.ShowSceneList ();
		}
	}

	void OnTriggerExit(Collider other){
		if (RpgUtils.IsPlayer (other.gameObject)) {
			
		}
	}


	void SetView(bool state){
		if (state) {
			if (TotalProgressBarUIController.Instance != null) {
				TotalProgressBarUIController.Instance.Open ();
			}

			if (CoinsUIController.Instance != null) {
				CoinsUIController.Instance.Open ();
			}

			if (PlayerBarUIController.Instance != null) {
				PlayerBarUIController.Instance.Open ();
			}
		} else {
			if (TotalProgressBarUIController.Instance != null) {
				TotalProgressBarUIController.Instance.Close ();
			}

			if (CoinsUIController.Instance != null) {
				CoinsUIController.Instance.Close ();
			}

			if (PlayerBarUIController.Instance != null) {
				PlayerBarUIController.Instance.Close ();
			}
		}
	}
}
