/*
 * Empty component in the camera tools namespace; it defines no behaviour.
 */
using UnityEngine;

namespace Velnotia.CameraTools
{
    public class CameraAlign : MonoBehaviour
    {
        
    }
}
