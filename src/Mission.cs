/*
 * MissionData is the fixed definition of a mission. Mission is the user's saved state, which
 * points into Game.Data.m_missions by m_index, so its Data, Success and Description follow that
 * list. The event classes carry a mission to subscribers through NotificationSystem.
 */
using System;

public enum MissionGoal
{
    Action,
    Score
}

[Serializable]
public class MissionData
{
    public MissionGoal m_goal;
    public int m_goalValue;
    public bool m_conditionSkin;
    public string m_description;
}

[Serializable]
public class Mission
{
    public int m_index;
    public int m_progression;
    public int m_progressionPrevious;
    public int m_gameCount;
    /// <summary>
    /// Skin id compared with SkinSetting.m_id; RefreshMission draws it only for missions whose data
    /// sets m_conditionSkin.
    /// </summary>
    public int m_conditionSkin;

    public MissionData Data
    {
        get
        {
            return Obdevel.Game.Data.m_missions[m_index];
        }
    }

    public bool Success
    {
        get
        {
            return m_progression >= Data.m_goalValue;
        }
    }

    // The localized text with [X] as the goal value and [S] as the skin's name.
    public string Description
    {
        get
        {
            // An id that matches no skin leaves [S] empty.
            SkinSetting skin = Obdevel.Game.Data.m_skins.Find(s => s.m_id == m_conditionSkin);
            return LanguageManager.GetStringForKey(Data.m_description)
                .Replace("[X]", Data.m_goalValue.ToString())
                .Replace("[S]", skin != null ? skin.m_name : string.Empty);
        }
    }
}

public class MissionSuccessEvent
{
    public Mission m_mission;

    public MissionSuccessEvent(Mission p_mission)
    {
        m_mission = p_mission;
    }
}

public class MissionFailureEvent
{
    public Mission m_mission;

    public MissionFailureEvent(Mission p_mission)
    {
        m_mission = p_mission;
    }
}

public class MissionStackUpdateEvent
{
    public MissionStackUpdateEvent()
    {
    }
}
