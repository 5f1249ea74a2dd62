// Stand-in for PoolManager (PathologicalGames): a pool that reuses despawned instances of a prefab.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        readonly Dictionary<GameObject, List<Transform>> despawned = new Dictionary<GameObject, List<Transform>>();
        readonly Dictionary<Transform, GameObject> prefabOf = new Dictionary<Transform, GameObject>();

        /// <summary>Reactivates a despawned instance of the prefab at the position, or makes a new one under the pool.</summary>
        public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
        {
            List<Transform> free;
            if (despawned.TryGetValue(prefab, out free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    Transform reused = free[0];
                    free.RemoveAt(0);
                    reused.position = pos;
                    reused.rotation = rot;
                    reused.gameObject.SetActive(true);
                    return reused;
                }
            }
            GameObject made = (GameObject)Instantiate(prefab, pos, rot);
            made.transform.SetParent(transform, true);
            prefabOf[made.transform] = prefab;
            return made.transform;
        }

        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
        {
            return Spawn(prefab.gameObject, pos, rot);
        }

        /// <summary>Deactivates an instance spawned by this pool and keeps it for reuse.</summary>
        public void Despawn(Transform instance)
        {
            GameObject prefab;
            if (instance == null || !prefabOf.TryGetValue(instance, out prefab))
            {
                Debug.LogError("SpawnPool " + name + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
                return;
            }
            if (!instance.gameObject.activeSelf) return;
            instance.gameObject.SetActive(false);
            List<Transform> free;
            if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
            free.Add(instance);
        }
    }
}
