/*
 * Hands out objects by name. It reuses an inactive pooled object of that name or, unless
 * onlyPooled is set, instantiates the matching prefab under the pool. Every object handed out is
 * activated, and a coroutine on the pool deactivates it again after the given seconds, which makes
 * it reusable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out objects of the named prefabs, reusing inactive ones; each goes back after its time.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;
    public GameObject[] objectPrefabs;
    private List<GameObject> pooledObjects = new List<GameObject>();

    void Awake()
    {
        instance = this;
    }

    public GameObject GetObjectForType(string objectType, bool onlyPooled, float seconds)
    {
        // Only inactive objects are reused. The pooled check skips destroyed objects, which
        // Unity's overloaded equality reports as null.
        GameObject obj = pooledObjects.Find(pooled => pooled && !pooled.activeSelf && pooled.name == objectType);
        if (obj == null && !onlyPooled)
        {
            // A name with no matching prefab gives null, and the caller receives null.
            GameObject prefab = System.Array.Find(objectPrefabs, p => p.name == objectType);
            if (prefab != null)
            {
                obj = Instantiate(prefab);
                // Renaming removes the "(Clone)" suffix that Instantiate adds, so the name lookup
                // above can find this object later.
                obj.name = objectType;
                obj.transform.SetParent(transform);
                pooledObjects.Add(obj);
            }
        }
        if (obj != null)
        {
            obj.SetActive(true);
            // Each handout starts its own timer, so an object handed out again restarts its
            // countdown alongside any older one still pending.
            StartCoroutine(ReturnToPool(obj, seconds));
        }
        return obj;
    }

    private IEnumerator ReturnToPool(GameObject obj, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        obj.SetActive(false);
    }
}
