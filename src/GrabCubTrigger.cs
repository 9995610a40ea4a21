/*
 * Trigger volume on a cub that offers the grab action when the player walks in. On entry, unless
 * the player is already grabbing, it makes the parent CubController the grab target, shows only
 * the grab control and hides the home actions panel. On exit it hides the grab control unless a
 * grab is in progress, and it restores the panel.
 */
using UnityEngine;
using Velnotia;

public class GrabCubTrigger : MonoBehaviour
{
    private CubController _parent;

    private void OnTriggerEnter(Collider other)
    {
        if (RpgUtils.IsPlayer(other.gameObject) && !RpgPlayerController.Instance.IsGrabbing)
        {
            // Looked up again on every entry instead of being cached at start.
            _parent = GetComponentInParent<CubController>();

            RpgPlayerController.Instance.GrabTheVictimGO = _parent;

            if (EatUIController.Instance != null)
            {
                EatUIController.Instance.OpenGrabOnly();
            }

            if (HomeActionsUIController.Instance != null)
            {
                HomeActionsUIController.Instance.SetActionsPanel(false);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (RpgUtils.IsPlayer(other.gameObject))
        {
            if (!RpgPlayerController.Instance.IsGrabbing && EatUIController.Instance != null)
            {
                EatUIController.Instance.CloseGrabOnly();
            }

            if (HomeActionsUIController.Instance != null)
            {
                HomeActionsUIController.Instance.SetActionsPanel(true);
            }
        }
    }
}
