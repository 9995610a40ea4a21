using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// Marks where (and facing where) the player starts and restarts in the scene.
    /// </summary>
    public class PlayerPosMarker : MonoBehaviour
    {
    }
}
