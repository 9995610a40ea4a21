/*
 * A trigger volume that names a region and, while any collider stays inside it, reports itself to
 * RegionController.Instance.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class RegionMarker : MonoBehaviour {

    private Collider _collider;

    public string regionName = "NoName Region";


    private void Awake()
    {
        _collider = GetComponent<Collider>();

        if (!_collider.isTrigger)
        {
            Debug.LogError("Region collider must be trigger");
        }
    }

    void OnTriggerStay (Collider other)
    {
        // Runs for every collider in the trigger, not only the player, and needs
        // RegionController's Awake to have run.
        RegionController.Instance.SetRegion(this);
    }
}
