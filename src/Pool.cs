/*
 * Object pool singleton. Start creates each PoolItem's amount of inactive prefab copies. Get(tag)
 * returns the first inactive pooled object with that tag. If none is free, the first expandable
 * PoolItem with that prefab tag gets one more inactive instance, which is returned. Otherwise Get
 * returns null. Returned objects are still inactive, and deactivating one makes it available
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PoolItem
{
    public GameObject prefab;
    public int amount;
    public bool expandable;
}

public class Pool : MonoBehaviour
{
    [SerializeField] private Event onPoolReady;

    public static Pool singleton;
    public List<PoolItem> items;
    public List<GameObject> pooledItems;

    /* Unity methods */
    void Awake() => singleton = this;
    public GameObject Get(string tag)
    {
        for (int i = 0; i < pooledItems.Count; i++)
        {
            if (!pooledItems[i].activeInHierarchy && pooledItems[i].tag == tag)
            {
                return pooledItems[i];
            }
        }

        foreach (PoolItem item in items)
        {
            if (item.prefab.tag == tag && item.expandable)
            {
                var go = Instantiate(item.prefab);
                go.SetActive(false);
                pooledItems.Add(go);
                return go;
            }
        }

        return null;
    }

    void Start()
    {
        // Loop over all poolable items
        pooledItems = new List<GameObject>();
        foreach (PoolItem item in items)
        {
            // Add initial amount of instances to list and spawn them
            for (int i = 0; i < item.amount; i++)
            {
                var go = Instantiate(item.prefab);
                go.SetActive(false);
                pooledItems.Add(go);
            }
        }
    }
}
