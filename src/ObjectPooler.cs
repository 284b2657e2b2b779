using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed-size pools keyed by tag; objects are recycled round-robin and never instantiated after
/// Awake.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler instance;
    // Spawn loops that re-pick a random tag give up after this many null results.
    public const int spawnTries = 10;

    [System.Serializable]
    public class Pool
    {
        public string tag;
        public GameObject prefab;
        public int size;
    }
    public List<Pool> pools;
    public Dictionary<string, Queue<GameObject>> poolDictionary;
    void Awake()
    {
        instance = this;
        poolDictionary = new Dictionary<string, Queue<GameObject>>();
        foreach (Pool pool in pools)
        {
            Queue<GameObject> objectPool = new Queue<GameObject>();
            for (int i = 0; i < pool.size; i++)
            {
                GameObject obj = Instantiate(pool.prefab);
                // Objects tagged UI are left unparented, so they are not moved under the pooler's
                // transform.
                if (obj.tag != "UI")
                {
                    obj.transform.parent = gameObject.transform;
                }
                obj.SetActive(false);
                objectPool.Enqueue(obj);
            }
            // A duplicate tag throws here, so each pool tag must be unique.
            poolDictionary.Add(pool.tag, objectPool);
        }
    }
    public GameObject SpawnFromPool(string tag, Vector3 position, Quaternion rotation)
    {
        if (!poolDictionary.ContainsKey(tag))
        {
            Debug.Log("Pool with tag: " + tag + " doesn't exist.");
            return null;
        }

        // Dequeues the oldest object and always puts it back at the tail, so the queue keeps its
        // size. Live objects are passed over for the next one.
        GameObject objectToSpawn = poolDictionary[tag].Dequeue();
        for (int i = 0; i < poolDictionary[tag].Count && objectToSpawn.activeSelf; i++)
        {
            poolDictionary[tag].Enqueue(objectToSpawn);
            objectToSpawn = poolDictionary[tag].Dequeue();
        }
        // If every object is still active the pool is exhausted; it returns null instead of
        // reusing a live object.
        if (objectToSpawn.activeSelf)
        {
            poolDictionary[tag].Enqueue(objectToSpawn);
            return null;
        }

        objectToSpawn.SetActive(true);
        objectToSpawn.transform.position = position;
        objectToSpawn.transform.rotation = rotation;

        poolDictionary[tag].Enqueue(objectToSpawn);

        return objectToSpawn;
    }
}
