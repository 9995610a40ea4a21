/*
 * Reads the object's world position when it starts.
 */
using Velnotia;
using UnityEngine;

[RequireComponent(typeof (Transform))]
public class SetObjectOnTheGround : MonoBehaviour
{

	void Start () {
        var pos = transform.position;
    }
}
