/*
 * Logs a message when the player enters this trigger, and does nothing else.
 */
using Velnotia;
using UnityEngine;

public class TeleportArea : MonoBehaviour
{
    public TeleportArea() { }

    void OnTriggerEnter(Collider collider)
    {
        if (RpgUtils.IsPlayer(collider.gameObject))
        {
            Debug.Log("Show go home button");
        }
    }
}
