/*
 * Ends the current tutorial block the first time the player enters this trigger, then switches the
 * trigger off, hides the joystick and shows the quests button.
 */
using UnityEngine;

public class AttackTriggerTutorialController : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (!RpgUtils.IsPlayer(other.gameObject))
            return;

        TutorialController.I.EndTutorialBlock();

        // Deactivating this object keeps the trigger from firing a second time.
        gameObject.SetActive(false);

        GameTutorialUIController.Instance.SetJoystick(false);

        GameTutorialUIController.Instance.ShowQuestsBtn.SetActive(true);
    }

}
