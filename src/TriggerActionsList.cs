/*
 * Public actions for triggers: the action button is shown or hidden by toggling its GameObject,
 * while the teleport and flower handlers only write a log line.
 */
using Velnotia;
using UnityEngine;
using UnityEngine.UI;

public class TriggerActionsList : MonoBehaviour
{
    public Button actionButton;
    public TriggerActionsList() { }
    public void ShowActionButton()
    {
        actionButton.gameObject.SetActive(true);
    }

    public void HideActionButton()
    {
        actionButton.gameObject.SetActive(false);
    }

    public void TeleportUser()
    {
        Debug.Log("Taking user to town....");
    }

    public void FlowerCollected()
    {
        Debug.Log("===> Flower collected");
    }
}
