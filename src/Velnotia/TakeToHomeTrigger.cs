/*
 * Opens the bundle scene list when the player enters this trigger; exiting has no effect.
 */
using UnityEngine;

namespace Velnotia {  

	public class TakeToHomeTrigger : MonoBehaviour {

		void OnTriggerEnter(Collider other){
			if (RpgUtils.IsPlayer (other.gameObject)) {
				BundleListViewController.I.ShowSceneList ();
			}
		}

		void OnTriggerExit(Collider other){
			if (RpgUtils.IsPlayer (other.gameObject)) {

			}
		}
	}
}
