using UnityEngine;

/// <summary>
/// The photo booth tripod that PhotoBoothController drags along the ground and places: its body,
/// shown until placed, and the camera that takes the picture once placed.
/// </summary>
public class TripodController : MonoBehaviour
{
    public Camera tripodCam;
    public GameObject tripodBody;
}
