/*
 * Runs one school of fish. It spawns the fish, works out each frame the school's average position
 * and velocity, and stores a separation push on each fish. Fish from other schools that come close
 * enough are moved into the player's school. The player's school registers itself in the static
 * m_playerBoidController during Awake, and every other school checks captures against it in
 * Update; if several player schools wake, the last one is kept. Generate, RemoveBoid and
 * CheckCapture are what change m_boids, and RemoveAll goes through each fish's DestroyBoid.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoidController : MonoBehaviour
{
    public static BoidController m_playerBoidController;

    public bool m_isPlayer;
    public GameObject m_prefab;
    public int m_count;
    public Transform m_target;
    public float threasholdTarget;
    public float m_speed;

    public float coefCenter;
    public float coefVelocity;
    public float coefRandomize;
    public float coefSeparation;
    public float coefDirection;
    public float coefTarget;

    public float randomizeCircleDistance;
    public float randomizeCircleRadius;
    public float randomizeAngleChange;

    public float m_separationDistance;
    public float m_captureDistance;

    public List<BoidFlocking> m_boids = new List<BoidFlocking>();
    public Vector3 flockCenter;
    public Vector3 flockVelocity;
    public Vector3 m_directionVector;

    public float Speed
    {
        get
        {
            // For example, a school speed of 35 with a SpeedCoef of 1.5 gives 52.5.
            return m_speed * GameController.SpeedCoef;
        }
    }

    void Awake()
    {
        flockCenter = transform.position;
        if (m_isPlayer)
        {
            m_playerBoidController = this;
        }
    }

    void Start()
    {
        // Only an empty school is filled, so the player's fish are never generated twice.
        if (m_isPlayer && m_boids.Count == 0)
        {
            Generate(m_count, GameController.Skin);
        }
    }

    public void Generate(int p_count, SkinSetting p_setting)
    {
        for (int i = 0; i < p_count; i++)
        {
            Transform tr;
            if (m_isPlayer)
            {
                // Player fish spawn from the pool within m_separationDistance of the school, up to
                // 6 units with the scene's setting; other schools take positions from
                // LevelGenerator and register with LoopPosition, which RemoveBoid undoes.
                Vector3 position = transform.position + (Vector3)(Random.insideUnitCircle * m_separationDistance);
                tr = PoolManager.SpawnObject(m_prefab, position, Quaternion.identity).transform;
            }
            else
            {
                tr = LevelGenerator.GenerateElement(m_prefab, true);
                LoopPosition.Add(tr);
            }
            var boid = tr.GetComponent<BoidFlocking>();
            // Update reads each fish's rigidbody velocity, so it is cached here.
            boid.controller = this;
            boid.m_rigidbody = tr.GetComponent<Rigidbody2D>();
            boid.SetSetting(p_setting);
            m_boids.Add(boid);
        }
    }

    public void RemoveBoid(BoidFlocking p_boid)
    {
        // Only unlists the fish; it stays in the scene, which lets CheckCapture hand it to another
        // school.
        m_boids.Remove(p_boid);
        LoopPosition.Remove(p_boid.transform);
    }

    public void RemoveAll()
    {
        // Iterates from the end so the loop still works if DestroyBoid removes the fish from
        // m_boids.
        for (int i = m_boids.Count - 1; i >= 0; i--)
        {
            m_boids[i].DestroyBoid();
        }
    }

    void Update()
    {
        int count = m_boids.Count;
        // An empty school keeps its previous center and velocity rather than dividing by zero.
        if (count == 0)
        {
            return;
        }
        Vector3 center = Vector3.zero;
        Vector3 velocity = Vector3.zero;
        for (int i = 0; i < count; i++)
        {
            BoidFlocking boid = m_boids[i];
            center += boid.transform.position;
            velocity += (Vector3)boid.m_rigidbody.velocity;

            // Each fish is pushed away from neighbours closer than m_separationDistance, harder
            // the closer they are.
            Vector2 separation = Vector2.zero;
            for (int j = 0; j < count; j++)
            {
                Vector2 offset = boid.transform.position - m_boids[j].transform.position;
                float dist = offset.magnitude;
                // Skips the fish itself and any neighbour at the very same point. With a distance
                // of 6, a neighbour 2 units away adds a push of 4 along the offset, and one 5 away
                // adds 1.
                if (j != i && dist > 0 && dist < m_separationDistance)
                {
                    separation += offset / dist * (m_separationDistance - dist);
                }
            }
            boid._separation = separation;
        }
        flockCenter = center / count;
        flockVelocity = velocity / count;

        if (!m_isPlayer && m_playerBoidController != null)
        {
            CheckCapture(m_playerBoidController);
        }
    }

    // A free fish pulled by its target that comes within m_captureDistance of a player fish joins
    // the player's school, unless that fish would eat it (an Orca or Great white school).
    void CheckCapture(BoidController p_player)
    {
        // Goes backwards because a captured fish is removed from this list inside the loop.
        for (int i = m_boids.Count - 1; i >= 0; i--)
        {
            BoidFlocking boid = m_boids[i];
            if (boid.CanCapture && boid.m_hasTarget)
            {
                for (int j = 0; j < p_player.m_boids.Count; j++)
                {
                    if (Vector3.Distance(boid.transform.position, p_player.m_boids[j].transform.position) < m_captureDistance
                        && boid.FoodChainIndex >= p_player.m_boids[j].FoodChainIndex)
                    {
                        RemoveBoid(boid);
                        // The fish keeps its place in the scene but now belongs to the player's
                        // school, and LoopPosition no longer tracks it.
                        boid.controller = p_player;
                        p_player.m_boids.Add(boid);
                        NotificationSystem.Publish(new CaptureEvent(boid));
                        // Once captured, the fish is not checked against the remaining player
                        // fish.
                        break;
                    }
                }
            }
        }
    }
}
