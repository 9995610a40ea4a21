/*
 * Base class for grabbable objects: subclasses define what happens on grab and drop, and it holds
 * the mouth-grab point and state.
 */
using UnityEngine;

public abstract class IGrabbable : MonoBehaviour
{
    public abstract void BeenGrabbed();
    public abstract void BeenDropped();

    [Space(5)]
    [Header("Grab In Mouth")]
    public Transform GrabPossition;
    protected Transform _parent;

    public bool IsGrabInMouse { get; set; }
    /// <summary>
    /// Only subclasses can set whether mouth grabbing is allowed.
    /// </summary>
    public bool IsCanGrabInMouth { get; protected set; }
}
