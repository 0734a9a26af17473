/*
 * RefreshMission is the entry point. Its first call creates the single instance and subscribes it,
 * so the HandleEvent methods receive nothing until it has run once. StartGameEvent resets or
 * snapshots progress, CaptureEvent counts captures for Action missions, ScoreUpdateEvent copies
 * the score into Score missions, and GameOverEvent reports a Score mission that is still
 * unfinished as failed. Running returns only unfinished missions, so Progress publishes
 * MissionSuccessEvent once per mission. A finished mission stays current until RefreshMission
 * replaces it.
 */
using static Obdevel.Game;

// Keeps the current mission (User.m_missions[0]) and moves it forward from the round's events.
public class MissionSystem
{
    private static MissionSystem _instance;

    // Replaces a missing or finished current mission with the next one in the data, wrapping.
    public static void RefreshMission()
    {
        if (_instance == null)
        {
            _instance = new MissionSystem();
            NotificationSystem.Subscribe(_instance);
        }
        var missions = User.m_missions;
        if (missions.Count == 0 || missions[0].Success)
        {
            Mission mission = new Mission();
            if (missions.Count > 0)
            {
                // Here the list only grows to one entry, so its last mission is also the current
                // one; with 5 missions in the data, index 4 wraps to 0. A first mission starts at
                // index 0.
                mission.m_index = (missions[missions.Count - 1].m_index + 1) % Data.m_missions.Count;
            }
            if (mission.Data.m_conditionSkin)
            {
                // Drawn from the same skins as the free fish, so it can be captured.
                mission.m_conditionSkin = RandomSkin.GetRandom(false, false, Data.m_excludeSkinId).m_id;
            }
            if (missions.Count == 0)
            {
                missions.Add(mission);
            }
            else
            {
                missions[0] = mission;
            }
            NotificationSystem.Publish(new MissionStackUpdateEvent());
        }
    }

    private static Mission Running(MissionGoal p_goal)
    {
        Mission mission = User.MissionCurrent;
        if (mission != null && !mission.Success && mission.Data.m_goal == p_goal)
        {
            return mission;
        }
        return null;
    }

    private static void Progress(Mission p_mission, int p_progression)
    {
        p_mission.m_progression = p_progression;
        if (p_mission.Success)
        {
            NotificationSystem.Publish(new MissionSuccessEvent(p_mission));
        }
    }

    public void HandleEvent(StartGameEvent p_event)
    {
        Mission mission = User.MissionCurrent;
        // A start with m_delay set changes nothing. A Score mission restarts from zero each round,
        // while Action captures carry over, and m_progressionPrevious keeps the value at the start
        // of the round.
        if (!p_event.m_delay && mission != null && !mission.Success)
        {
            if (mission.Data.m_goal == MissionGoal.Score)
            {
                mission.m_progression = 0;
            }
            mission.m_progressionPrevious = mission.m_progression;
        }
    }

    public void HandleEvent(CaptureEvent p_event)
    {
        Mission mission = Running(MissionGoal.Action);
        if (mission != null && (!mission.Data.m_conditionSkin || p_event.m_boid.setting.m_id == mission.m_conditionSkin))
        {
            Progress(mission, mission.m_progression + 1);
        }
    }

    public void HandleEvent(ScoreUpdateEvent p_event)
    {
        Mission mission = Running(MissionGoal.Score);
        if (mission != null)
        {
            Progress(mission, GameController.Score);
        }
    }

    public void HandleEvent(GameOverEvent p_event)
    {
        Mission mission = Running(MissionGoal.Score);
        if (mission != null)
        {
            NotificationSystem.Publish(new MissionFailureEvent(mission));
        }
    }
}
