using System.Collections.Generic;
using UnityEngine;

namespace Beltenex.PoolSystem
{
    /// <summary>
    /// The pool of spawned objects: an inactive instance is used again before a new one is created
    /// </summary>
    public static class Beltenex
    {
        private static Dictionary<GameObject, List<GameObject>> m_pools = new Dictionary<GameObject, List<GameObject>>();

        /// <summary>
        /// Hands back an inactive instance of the prefab, or a new one, placed at the position and active
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Vector3 position)
        {
            List<GameObject> pool;

            if (!m_pools.TryGetValue(prefab, out pool))
            {
                pool = new List<GameObject>();
                m_pools.Add(prefab, pool);
            }

            GameObject instance = pool.Find(item => item && !item.activeSelf);

            if (instance == null)
            {
                instance = Object.Instantiate(prefab);
                pool.Add(instance);
            }

            instance.transform.position = position;
            instance.SetActive(true);
            return instance;
        }
    }
}
