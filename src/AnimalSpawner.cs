/*
 * Keeps a population of animals inside a width-by-height rectangle centred on this object. Awake
 * places count animals at random points dropped onto the terrain, and each placed animal's onDied
 * event starts a coroutine that spawns one replacement spawnAfterTime seconds later.
 */
using System.Collections;
using UnityEngine;

public class AnimalSpawner : MonoBehaviour
{
    public GameObject animalPrefab;
    public bool isGizmoSolid;
    public float width = 10f;
    public float height = 10f;

    public int count = 10;

    public float spawnAfterTime = 5f;

    public Color gizmoColor = Color.blue;
    
    void Awake()
    {
        for (int i = 0; i < count; i++)
        {
            SpawnEnemy();
        }
    }
	
    void OnAnimalDied()
    {
        StartCoroutine(SpawnAfter(spawnAfterTime));
    }

    private void SpawnEnemy()
    {
        // Each candidate point starts at height 300; a spawner at x 100 with width 10 gets an x
        // between 95 and 105.
        float h = 300;
        float x = transform.position.x - width / 2;
        x += Random.Range(0f, width);
        float z = transform.position.z - height / 2;
        z += Random.Range(0f, height);
        Vector3 pos = new Vector3(x, h, z);
        Vector3 fpos = pos;

        // If no terrain point is found, nothing spawns and no replacement is scheduled for that
        // slot.
        if (Velnotia.SimEngine.Utils.GetTerrainPoint(pos, ref fpos))
        {	
            GameObject enemy = Instantiate(animalPrefab);
            enemy.transform.position = fpos;
            var enemyLive = enemy.GetComponent<Velnotia.SimEngine.LiveSystem>();
            enemyLive.onDied += OnAnimalDied;
        }
    }

    private IEnumerator SpawnAfter(float time)
    {
        yield return new WaitForSeconds(time);
        SpawnEnemy();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = gizmoColor;
        if(isGizmoSolid)
            Gizmos.DrawCube(transform.position, new Vector3(width, 80f, height));
        else
            Gizmos.DrawWireCube(transform.position, new Vector3(width, 80f, height));
    }
}
