/*
 * Offers drinking water while the player stands in this trigger. At a home location, this happens
 * only once the ISLAND_DECOR_LAGUNA home element is unlocked, and the home actions panel is hidden
 * while the drink panel shows. Elsewhere the drink panel is used with no unlock check. The drink
 * panel is neither opened nor closed while the player is grabbing.
 */
using UnityEngine;

namespace Velnotia {
	public class WatterTrigger : MonoBehaviour {

	public bool IsHomeLocation;

	EatButtonController _eatButtonController;

		void OnTriggerEnter(Collider other){

			if (RpgUtils.IsPlayer (other.gameObject)) {
				if (IsHomeLocation) {
					if (RpgData.IsHomeElementUnlocked (HomeItemType.ISLAND_DECOR_LAGUNA)) {
						ShowDrinkWater ();
					}
				} else {
					ShowDrinkWater ();
				}
			}
		}

		void OnTriggerExit(Collider other){
			if (RpgUtils.IsPlayer (other.gameObject)) {
				if (IsHomeLocation) {
					if (RpgData.IsHomeElementUnlocked (HomeItemType.ISLAND_DECOR_LAGUNA)) {
						HideDrinkWater ();
					}
				} else {
					HideDrinkWater ();
				}
			}
		}

		void HideDrinkWater(){
			if (IsHomeLocation && HomeActionsUIController.Instance != null) {
				HomeActionsUIController.Instance.SetActionsPanel (true);
			}

			if (!RpgPlayerController.Instance.IsGrabbing) {
				DrinkUIController.Instance.Close ();
			}

			if (_eatButtonController != null) {
				_eatButtonController.OnEatCompleted -= GeneralActions.Instance.CompleteDrinkWater;
			}
		}

		void ShowDrinkWater(){
			if (IsHomeLocation && HomeActionsUIController.Instance != null) {
				HomeActionsUIController.Instance.SetActionsPanel (false);
			}

			if (!RpgPlayerController.Instance.IsGrabbing) {
				DrinkUIController.Instance.Open ();
			}

			// Each show looks up the eat button again and hooks CompleteDrinkWater to its
			// OnEatCompleted. HideDrinkWater unhooks the same handler, so paired enter and exit
			// calls do not pile up subscriptions.
			_eatButtonController = FindObjectOfType <EatButtonController> ();
			if (_eatButtonController != null) {
				_eatButtonController.OnEatCompleted += GeneralActions.Instance.CompleteDrinkWater;
			}
		}
	}
}
