/*
 * Spins the child every frame by `rotation` degrees per second about each axis, starting from this
 * object's own local rotation.
 */
using UnityEngine;

public class PouncedEnemy : MonoBehaviour
{
    public Vector3 rotation = Vector3.zero;

    public GameObject child;
    private Vector3 _rot;

    void Start()
    {
        _rot = transform.localRotation.eulerAngles;
    }
    void Update()
    {
        _rot += rotation*Time.deltaTime;
        child.transform.localRotation = Quaternion.Euler(_rot);
    }
}
