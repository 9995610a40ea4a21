/*
 * At start, when a mate has already been found, places the mate prefab at the spawn point and
 * raises OnMateCreated. Without a spawn point nothing is spawned and the event isn't raised.
 */
using System;
using UnityEngine;

namespace Velnotia
{
    public class HomeMateSpawner : MonoBehaviour
    {
        /// <summary>
        /// Listeners must attach before Start runs to hear about the spawn, since it is raised only
        /// there, once.
        /// </summary>
        public Action OnMateCreated;

        public Transform SpawnMateFoundPoint;

        public GameObject MatePrefab;

        public HomeMateSpawner() { }

        void Start()
        {
            if (RpgData.FindMate)
            {
                CreateAlreadyFoundMate();
            }
        }

        void CreateAlreadyFoundMate()
        {
            if (SpawnMateFoundPoint == null)
            {
                return;
            }

            // A zero Euler angle gives no rotation.
            Instantiate(MatePrefab, SpawnMateFoundPoint.position, Quaternion.Euler(Vector3.zero));
            if (OnMateCreated != null)
            {
                OnMateCreated();
            }
        }
    }
}
