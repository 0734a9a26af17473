/*
 * Keeps pickups around the player. After a StartGameEvent without a delay, Generate runs every 30
 * s. It spawns a new group prefab once the previous group is empty, then single pickups until
 * m_number are tracked. Each pickup is placed through LevelGenerator.GenerateElement, announced
 * with GenerateCollectableEvent and added to LoopPosition. Update checks pickups near the player
 * flock against each player boid. On contact it publishes CollectEvent, unregisters the pickup and
 * spawns feedback. Group children are then destroyed and single pickups are returned to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenerateCollectableEvent
{
    public Transform m_transform;
    public GenerateCollectableEvent(Transform p_transform)
    {
        m_transform = p_transform;
    }
}
public class CollectableGenerator : MonoBehaviour
{
    public GameObject m_prefab;
    public GameObject m_prefabGroup;
    public int m_number;
    public int m_numberGroup;

    public float m_distance;

    private Transform _group;
    bool _excludeScreen;
    private List<Transform> _collectables = new List<Transform>();

    private Transform _transform;

    void Awake()
    {
        NotificationSystem.Subscribe(this);
        _transform = transform;
    }
    public void HandleEvent(StartGameEvent p_event)
    {
        if (!p_event.m_delay)
        {
            // Generate is found by its name string. The first call is immediate, then it repeats
            // every 30 s; calls during pause or game over do nothing.
            InvokeRepeating("Generate", 0, 30);
        }
    }

    void Generate()
    {
        _excludeScreen = true;
        if (!GameController.IsGameOver && !GameController.IsPaused)
        {
            // A group is replaced only after every one of its children has been collected and
            // destroyed.
            if (_group != null && _group.childCount == 0)
            {
                Destroy(_group.gameObject);
            }
            if (_group == null)
            {
                var group = LevelGenerator.GenerateElement(m_prefabGroup, _excludeScreen);

                // Each child is tracked on its own, so its pickups are collected one at a time.
                for (int i = 0; i < group.childCount; i++)
                {
                    var child = group.GetChild(i);
                    _collectables.Add(child);
                    NotificationSystem.Publish(new GenerateCollectableEvent(child));
                    LoopPosition.Add(child);
                }
                group.SetParent(_transform);
                _group = group;
            }
            // Group children count toward m_number. For example, m_number 10 and a group of 4
            // leaves room for 6 single pickups.
            while (_collectables.Count < m_number)
            {
                var tr = LevelGenerator.GenerateElement(m_prefab, _excludeScreen);
                tr.SetParent(_transform);
                _collectables.Add(tr);
                NotificationSystem.Publish(new GenerateCollectableEvent(tr));
                LoopPosition.Add(tr);
            }
        }
        _excludeScreen = true;
    }
    void Update()
    {
        if (!GameController.IsGameOver && !GameController.IsPaused)
        {
            // Iterates backward because a collected pickup is removed from the list inside the
            // loop.
            for (int i = _collectables.Count - 1; i >= 0; i--)
            {
                Transform coll = _collectables[i];
                float dist = Vector3.Distance(BoidController.m_playerBoidController.flockCenter, coll.position);
                // The 50-unit check against the flock centre skips the per-boid distance test for
                // far-away pickups.
                if (dist < 50)
                {
                    for (int j = 0; j < BoidController.m_playerBoidController.m_boids.Count; j++)
                    {
                        var boid = BoidController.m_playerBoidController.m_boids[j].m_transform;
                        dist = Vector3.Distance(boid.position, coll.position);
                        if (dist < m_distance)
                        {
                            NotificationSystem.Publish(new CollectEvent());
                            LoopPosition.Remove(coll);
                            _collectables.Remove(coll);
                            PoolManager.SpawnObject(Obdevel.Game.Data.m_feedbackCollect, coll.position, Quaternion.identity);
                            if (coll.parent == _group)
                            {
                                Destroy(coll.gameObject);
                            }
                            else
                            {
                                PoolManager.ReleaseObject(coll.gameObject);
                            }
                            // Stops after the first boid in range, so a pickup is collected once
                            // even when several boids touch it.
                            break;
                        }
                    }
                }
            }
        }
    }
}
