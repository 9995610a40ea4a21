/*
 * Trigger that, when a collider whose root is the player enters, asks SwimGPManager to show its
 * rate-limited notification.
 */
using UnityEngine;

namespace Velnotia
{
    public class SwimGPWall : MonoBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (!RpgUtils.IsPlayer(other.transform.root.gameObject))
                return;
           
            SwimGPManager.I.ShowNotification();
        }  
    }
}
