using UnityEngine;

/// <summary>
/// Stable identifier of an object; it prefixes the object's saved data keys.
/// </summary>
public class ObjectId : MonoBehaviour
{
    public string Id;
}
