using UnityEngine;

namespace PopulationEngine
{
    /// <summary>
    /// Puts totalToSpawn copies of its prefabs into the scene at its spawn points when asked. The
    /// scene has three: attendees, security and stage crew.
    /// </summary>
    public class PopulationGenerator : MonoBehaviour
    {
        [Header("Population")]
        public GameObject[] prefabs;
        public int totalToSpawn = 1;

        [Header("Spawn Points")]
        public Transform[] spawnPoints;

        /// <summary>
        /// Each copy takes a random prefab and a random spawn point, or this object's own place when
        /// there are no spawn points.
        /// </summary>
        public void ManualGeneration()
        {
            for (int i = 0; i < totalToSpawn; i++)
            {
                GameObject prefab = prefabs[Random.Range(0, prefabs.Length)];
                Transform point = spawnPoints.Length > 0 ? spawnPoints[Random.Range(0, spawnPoints.Length)] : transform;
                Instantiate(prefab, point.position, point.rotation);
            }
        }
    }
}
