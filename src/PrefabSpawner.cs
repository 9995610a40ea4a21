/*
 * On Start, instantiates each entry's prefab as a child, using its position as world position, its
 * rotation as Euler angles and its scale as local scale. Then it removes only this component, so
 * the spawned objects stay and spawning happens once.
 */
using UnityEngine;

public class PrefabSpawner : MonoBehaviour
{
	public SpawnItem[] items; 

	void Start()
	{
		Spawn();
		Destroy(this); 
	}

	public void Spawn()
	{
		foreach(var item in items)
		{
			GameObject g = Instantiate(item.Prefab, item.Position, Quaternion.Euler(item.Rotation), transform);
		    g.transform.localScale = item.Scale; 
		}
	}

	[System.Serializable]
	public class SpawnItem
	{
		public GameObject Prefab; 
		public Vector3 Position; 
		public Vector3 Rotation;
		public Vector3 Scale;
	}
}
