/*
 * Add and Remove edit one static list, and the Update of every active LoopPosition component walks
 * that list around the player's flock center on the x and y axes only.
 */
using UnityEngine;
using System.Collections.Generic;

// Keeps the listed transforms within m_distanceMax of the player's school on each axis by moving
// those that drift farther to the other side.
public class LoopPosition : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; Add ignores duplicates.
    /// </summary>
    private static List<Transform> _transforms = new List<Transform>();

    public static void Add(Transform p_transform)
    {
        if (!_transforms.Contains(p_transform))
        {
            _transforms.Add(p_transform);
        }
    }

    public static void Remove(Transform p_transform)
    {
        _transforms.Remove(p_transform);
    }

    void Update()
    {
        BoidController player = BoidController.m_playerBoidController;
        if (player == null)
        {
            return;
        }
        float max = LevelGenerator.m_distanceMax;
        // Walks backward so RemoveAt does not skip an entry; destroyed or inactive transforms
        // leave the list and must be added again.
        for (int i = _transforms.Count - 1; i >= 0; i--)
        {
            Transform tr = _transforms[i];
            if (tr == null || !tr.gameObject.activeInHierarchy)
            {
                _transforms.RemoveAt(i);
                continue;
            }
            Vector3 position = tr.position;
            // With max 50 and an offset.x of 60, x moves by 100, ending 40 on the other side; each
            // axis moves at most once per frame.
            Vector3 offset = position - player.flockCenter;
            if (offset.x > max)
            {
                position.x -= 2 * max;
            }
            else if (offset.x < -max)
            {
                position.x += 2 * max;
            }
            if (offset.y > max)
            {
                position.y -= 2 * max;
            }
            else if (offset.y < -max)
            {
                position.y += 2 * max;
            }
            tr.position = position;
        }
    }
}
