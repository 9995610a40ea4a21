/*
 * Gates on the player's level, which is set to 10 in Awake. A player below that level sees the
 * level required panel both on entering and on leaving the trigger. A player at or above it gets
 * nothing on entry and has the load window hidden on exit.
 */
using UnityEngine;

public class TakeToWinterTrigger : MonoBehaviour {

	const int MIN_LEVEL = 10;


	int _neededLevel;

	void Awake(){
		_neededLevel = MIN_LEVEL;
	}

	void OnTriggerEnter(Collider other){
		if (RpgUtils.IsPlayer (other.gameObject)) {
			if (Velnotia.RpgPlayerController.Instance.RPGSYS.CurrentLevel >= _neededLevel) {
			} else {
				if (Velnotia.LevelRequiredUIController.Instance != null) {
					Velnotia.LevelRequiredUIController.Instance.Open ();
				}
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (RpgUtils.IsPlayer (other.gameObject)) {
			if (Velnotia.RpgPlayerController.Instance.RPGSYS.CurrentLevel >= _neededLevel) {

				LoadSceneUI.Instance.HideLoadWindow ();
			} else {
				if (Velnotia.LevelRequiredUIController.Instance != null) {
					Velnotia.LevelRequiredUIController.Instance.Open ();
				}
			}
		}
	}
}
