/*
 * Lets a fish eat a lower-ranked fish on contact. When a collider enters the trigger, it looks for
 * the listed boid whose root object is that collider. That boid must have a setting and a
 * FoodChainIndex below m_boid's. It then publishes KillBoidEvent, unregisters the victim from
 * LoopPosition, kills it and fires m_trigger.
 */
using UnityEngine;
using System.Collections.Generic;
using static Obdevel.Game;
using UnityEngine.Events;
using UnityEngine.Serialization;

/// <summary>
/// m_source is the eater, m_boid the victim, and m_isPlayer tells whether the victim belonged to
/// the player's controller.
/// </summary>
public class KillBoidEvent
{
    public BoidFlocking m_boid;
    public BoidFlocking m_source;
    public bool m_isPlayer;
    public KillBoidEvent(BoidFlocking p_source, BoidFlocking p_boid, bool p_isPlayer)
    {
        m_source = p_source;
        m_boid = p_boid;
        m_isPlayer = p_isPlayer;
    }
}

public class KillBoid : MonoBehaviour
{
    /// <summary>
    /// Keeps inspector values saved under the old field name.
    /// </summary>
    [FormerlySerializedAs("m_except")]
    public BoidFlocking m_boid;
    public UnityEvent m_trigger;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (m_boid.setting != null)
        {
            // Equal ranks never eat each other. For example, a player boid in shark mode has rank
            // 8 and can eat anything ranked 7 or lower.
            BoidFlocking boid = BoidFlocking.AllBoids.Find(b =>
                                                           b.m_root.gameObject == other.gameObject
                                                            && b.setting != null
                                                            && b.FoodChainIndex < m_boid.FoodChainIndex);

            if (boid != null)
            {
                NotificationSystem.Publish(new KillBoidEvent(m_boid, boid, boid.controller.m_isPlayer));
                LoopPosition.Remove(boid.m_transform);
                boid.KillBoid();
                if (m_trigger != null)
                {
                    m_trigger.Invoke();
                }
            }
        }
    }
}
