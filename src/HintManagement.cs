/*
 * A trigger zone, child of the ControlsTutorial object, that shows its message when the tagged
 * player enters, then hides it and destroys itself when the player leaves.
 */
using UnityEngine;

public class HintManagement : MonoBehaviour {
	GameObject player;
	bool used;
	public string message = string.Empty;

	ControlsTutorial manager;

	// Use this for initialization
	void Awake () {
		player = GameObject.FindGameObjectWithTag("Player");
		manager = transform.parent.GetComponent<ControlsTutorial>();
	}

	void OnTriggerEnter (Collider other){
		// used keeps a repeated enter from resending the message before the exit.
		if(other.gameObject == player && !used){
			manager.setShowMsg (true);
			manager.setMessage (message);
			used = true;
		}
	}

	void OnTriggerExit(Collider other){
		if(other.gameObject == player)
        {
			// The message text stays set, so it remains visible while the tutorial fades it out.
			manager.setShowMsg (false);
			Destroy(gameObject);
		}
	}
}
