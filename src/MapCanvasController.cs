using UnityEngine;

/// <summary>
/// The minimap: its player arrow turns with the tracked player's heading.
/// </summary>
public class MapCanvasController : MonoBehaviour
{
    public Transform playerTransform;
    public MapArrow playerArrow;

    void LateUpdate()
    {
        // Nothing is tracked until a player has been attached.
        if (playerTransform == null || playerArrow == null)
            return;

        // The map looks down from above, so the heading around y becomes a turn around the
        // screen's z axis, clockwise.
        playerArrow.rotate(Quaternion.Euler(new Vector3(0f, 0f, -playerTransform.rotation.eulerAngles.y)));
    }
}
