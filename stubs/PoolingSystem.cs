// Stand-in for the Advanced Pooling System plug-in: only what the game calls. The scene's PoolingSystem holds the
// pooled items (prefabs, by name); InstantiateAPS wakes an inactive copy of the named item, or makes one when none
// is left, and gives null for a name it does not hold.
using System.Collections.Generic;
using UnityEngine;

public class PoolingSystem : MonoBehaviour
{
    static PoolingSystem instance;

    public GameObject[] poolItems = new GameObject[0];
    readonly Dictionary<string, List<GameObject>> copies = new Dictionary<string, List<GameObject>>();

    public static PoolingSystem Instance
    {
        get { return instance ? instance : (instance = FindObjectOfType<PoolingSystem>()); }
    }

    public GameObject InstantiateAPS(string itemName)
    {
        GameObject prefab = System.Array.Find(poolItems, item => item != null && item.name == itemName);
        if (prefab == null) return null;
        List<GameObject> list;
        if (!copies.TryGetValue(itemName, out list)) copies[itemName] = list = new List<GameObject>();
        GameObject copy = list.Find(c => c != null && !c.activeSelf);
        if (copy == null)
        {
            copy = (GameObject)Instantiate(prefab);
            list.Add(copy);
        }
        copy.SetActive(true);
        return copy;
    }
}
