/*
 * Stands for a purchasable home element in the scene. Once its item type is unlocked, it hides
 * itself at start. While the element is still unbought, a player entering the collider makes
 * elementToBuy the current model in BuyableObjectsController, shows the info button unless the
 * info panel is already open, and hides elementIcon. Leaving the collider clears the model, hides
 * the button and shows the icon again.
 */
using Velnotia;
using UnityEngine;

public class ElementToBuyTrigger : MonoBehaviour {

	public GameObject elementToBuy;
	public GameObject elementIcon;

	public HomeItemType itemType;

	void Start(){
		
		if (IsBought ()) {
			gameObject.SetActive (false);
		}
	}

	bool IsBought(){
		return RpgData.IsHomeElementUnlocked(itemType);
	}
	
	void OnTriggerEnter(Collider other){

		if (RpgUtils.IsPlayer (other.gameObject)) {

			if (!IsBought ()) {
				BuyableObjectsController.Instance.CurrentModelObject = elementToBuy;

				if (InfoAboutBuyaleController.Instance != null && !InfoAboutBuyaleController.Instance.IsOpened) {
					InfoAboutBuyaleController.Instance.SetInfoButton (true);
				}

				if (!IsBought () && elementIcon != null) {
					elementIcon.SetActive (false);
				}
			}
		}

	}

	void OnTriggerExit(Collider other){
		if (RpgUtils.IsPlayer (other.gameObject)) {

			if (!IsBought ()) {
				BuyableObjectsController.Instance.CurrentModelObject = null;

				if (InfoAboutBuyaleController.Instance != null) {
					InfoAboutBuyaleController.Instance.SetInfoButton (false);
				}
				if (!IsBought () && elementIcon != null) {
					elementIcon.SetActive (true);
				}
			}
		}
	}
}
