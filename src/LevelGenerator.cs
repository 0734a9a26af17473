/*
 * Keeps the level populated. A StartGameEvent without a delay plays the timeline and starts two
 * checks that run every 10 s. They top up the free-fish controller and the enemy controllers to
 * their configured counts. m_enemies is read as puffer fish, big fish and sharks at indices 0, 1
 * and 2. Sharks are removed while shark mode is on and regenerated when it ends. Pausing sets the
 * Level clip's speed to 0. The static GenerateElement spawns pooled prefabs at random offsets from
 * the player flock centre.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using static Obdevel.Game;

[Serializable]
public class LevelData
{
    /// <summary>
    /// Serializable inspector data; nothing in this class reads it.
    /// </summary>
    public int m_price;
    public bool m_replace;
    public GameObject m_prefab;
    public string m_description;
    public float m_newFishRate = 5;
}

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Static, so they are shared. m_distanceMin also limits blood effects in
    /// BoidFlocking.KillBoid.
    /// </summary>
    public static float m_distanceMin = 70;
    public static float m_distanceMid = 110;
    public static float m_distanceMax = 160;

    public Animation m_timeline;
    public List<BoidController> m_enemies;
    public float m_numberPufferFish;
    public float m_numberBigFish;
    public float m_numberShark;
    public BoidController m_fishController;
    public float m_numberFreeFish;

    public void Start()
    {
        NotificationSystem.Subscribe(this);
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        if (!p_event.m_delay)
        {
            m_timeline.Play();
            // Both methods are found by name. CheckFishes runs at once and CheckEnemies after 1 s,
            // then each every 10 s.
            InvokeRepeating("CheckEnemies", 1, 10);
            InvokeRepeating("CheckFishes", 0, 10);
        }
    }

    public void HandleEvent(UpdateSharkModeEvent p_event)
    {
        var sharks = m_enemies[2];
        if (GameController.SharkMode)
        {
            sharks.RemoveAll();
        }
        else
        {
            // Uses the current game skin when one is set, otherwise the default skin from Data;
            // CheckEnemies picks skins the same way.
            GameSkinSetting gameSkin = Data.m_defaultGameSkin;
            if (GameController.Skin.m_gameSkin != null)
            {
                gameSkin = GameController.Skin.m_gameSkin;
            }
            sharks.Generate((int)m_numberShark - sharks.m_boids.Count, gameSkin.m_shark);
        }
    }
    /// <summary>
    /// Resuming sets the speed back to 1 and calls Play again; pausing only sets the speed to 0.
    /// </summary>
    public void HandleEvent(PauseEvent p_event)
    {
        if (p_event.m_resume)
        {
            m_timeline["Level"].speed = 1;
            m_timeline.Play();
        }
        else
        {
            m_timeline["Level"].speed = 0;
        }
    }


    private void CheckFishes()
    {
        if (!GameController.IsPaused && !GameController.IsGameOver)
        {
            // Adds one fish per missing slot. For example, 3 fish and a target of 8 adds 5.
            for (int i = m_fishController.m_boids.Count; i < m_numberFreeFish; i++)
            {
                SkinSetting setting = RandomSkin.GetRandom(false, false, Data.m_excludeSkinId);
                // During an Action mission with a skin condition, each new fish has a 1 in 3
                // chance (Range 0..2) of using the mission's skin, if that skin exists. Otherwise
                // it gets a random skin that excludes Data.m_excludeSkinId.
                if (User.MissionCurrent != null &&
                    User.MissionCurrent.Data.m_goal == MissionGoal.Action &&
                    User.MissionCurrent.Data.m_conditionSkin &&
                    UnityEngine.Random.Range(0, 3) == 0)
                {
                    var skin = Data.m_skins.Find((s) => s.m_id == User.MissionCurrent.m_conditionSkin);
                    if (skin != null)
                    {
                        setting = skin;
                    }
                }
                m_fishController.Generate(1, setting);
            }
        }
    }
    private void CheckEnemies()
    {
        GameSkinSetting gameSkin = Data.m_defaultGameSkin;
        if (GameController.Skin.m_gameSkin != null)
        {
            gameSkin = GameController.Skin.m_gameSkin;
        }
        if (!GameController.IsPaused && !GameController.IsGameOver)
        {
            var pufferController = m_enemies[0];
            var bigFishController = m_enemies[1];
            var sharks = m_enemies[2];
            // The casts truncate the float targets, so a target of 2.9 allows 2.
            pufferController.Generate((int)m_numberPufferFish - pufferController.m_boids.Count, gameSkin.m_pufferFish);
            bigFishController.Generate((int)m_numberBigFish - bigFishController.m_boids.Count, gameSkin.m_bigfish);


            if (!GameController.SharkMode)
            {
                sharks.Generate((int)m_numberShark - sharks.m_boids.Count, gameSkin.m_shark);
            }
        }
    }

    /// <summary>
    /// Picks an offset from the flock centre. With p_excludeScreen, one of 8 cells around the
    /// centre is chosen and the middle cell is never used, so each offset lies at least
    /// m_distanceMin away on x or y. Cell 2 gives x and y both in [70, 160].
    /// </summary>
    public static Transform GenerateElement(GameObject p_prefab, bool p_excludeScreen)
    {
        float x = 0;
        float y = 0;

        if (p_excludeScreen)
        {
            // Integer Range excludes 8, giving cells 0 to 7. Cells 0 to 2 are the top row from
            // left to right, 3 and 4 are the middle row's left and right, and 5 to 7 are the
            // bottom row. For example, cell 4 gives x in [70, 160] and y in [-70, 70].
            int cell = UnityEngine.Random.Range(0, 8);
            if (cell == 0 || cell == 3 || cell == 5)
            {
                x = UnityEngine.Random.Range(-m_distanceMax, -m_distanceMin);
            }
            else if (cell == 1 || cell == 6)
            {
                x = UnityEngine.Random.Range(-m_distanceMin, m_distanceMin);
            }
            else
            {
                x = UnityEngine.Random.Range(m_distanceMin, m_distanceMax);
            }

            if (cell == 0 || cell == 1 || cell == 2)
            {
                y = UnityEngine.Random.Range(m_distanceMin, m_distanceMax);
            }
            else if (cell == 3 || cell == 4)
            {
                y = UnityEngine.Random.Range(-m_distanceMin, m_distanceMin);
            }
            else
            {
                y = UnityEngine.Random.Range(-m_distanceMax, -m_distanceMin);
            }
        }
        else
        {
            // Without exclusion, offsets fall anywhere in a ±160 square, which can include the
            // view.
            x = UnityEngine.Random.Range(-m_distanceMax, m_distanceMax);
            y = UnityEngine.Random.Range(-m_distanceMax, m_distanceMax);
        }

        // The spawn point is always at z 0, even though the camera sits at z -10.
        var go = PoolManager.SpawnObject(p_prefab,
                                         new Vector3(BoidController.m_playerBoidController.flockCenter.x + x,
                                                      BoidController.m_playerBoidController.flockCenter.y + y, 0),
                                         Quaternion.identity);
        return go.transform;
    }
}
