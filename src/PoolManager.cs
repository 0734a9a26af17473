/*
 * _prefabs records which prefab each instantiated object came from, and _released holds each
 * prefab's idle, deactivated objects. SpawnObject reuses the last released object, moved and
 * reactivated, or instantiates and records a new one. ReleaseObject deactivates an object and
 * queues it once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps released instances per prefab and hands them out again before instantiating new ones.
/// </summary>
public static class PoolManager
{
    private static Dictionary<GameObject, List<GameObject>> _released = new Dictionary<GameObject, List<GameObject>>();
    private static Dictionary<GameObject, GameObject> _prefabs = new Dictionary<GameObject, GameObject>();

    public static GameObject SpawnObject(GameObject p_prefab, Vector3 p_position, Quaternion p_rotation)
    {
        List<GameObject> released;
        if (!_released.TryGetValue(p_prefab, out released))
        {
            released = new List<GameObject>();
            _released[p_prefab] = released;
        }
        // Drops pooled objects that were destroyed elsewhere.
        released.RemoveAll(o => o == null);
        if (released.Count == 0)
        {
            GameObject instance = Object.Instantiate(p_prefab, p_position, p_rotation);
            _prefabs[instance] = p_prefab;
            return instance;
        }
        GameObject obj = released[released.Count - 1];
        released.RemoveAt(released.Count - 1);
        obj.transform.position = p_position;
        obj.transform.rotation = p_rotation;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// An object that was not spawned here is destroyed.
    /// </summary>
    public static void ReleaseObject(GameObject p_object)
    {
        GameObject prefab;
        if (_prefabs.TryGetValue(p_object, out prefab))
        {
            p_object.SetActive(false);
            // This list exists because SpawnObject created it before instantiating; the Contains
            // check keeps a double release from queuing the object twice.
            if (!_released[prefab].Contains(p_object))
            {
                _released[prefab].Add(p_object);
            }
        }
        else
        {
            Object.Destroy(p_object);
        }
    }
}
