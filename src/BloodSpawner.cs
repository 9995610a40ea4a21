using UnityEngine;

/// <summary>
/// Spawns the blood effect at bloodPosition (or at the creature) and removes it after lifeTime.
/// </summary>
public class BloodSpawner : MonoBehaviour
{
    public GameObject bloodPrefab;
    public Transform bloodPosition;
    public float lifeTime = 4f;

    public void SpawnBlood()
    {
        var blood = Instantiate(bloodPrefab);
        blood.transform.position = bloodPosition != null ? bloodPosition.position : transform.position;
        Destroy(blood, lifeTime);
    }
}
