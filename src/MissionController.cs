/*
 * Shows the current mission and lets the player move on once it succeeds: Next asks MissionSystem
 * for the following mission, then redraws.
 */
using UnityEngine;
using UnityEngine.UI;

using Obdevel;

public class MissionController : MonoBehaviour
{
    public Text m_description;
    public Text m_progression;
    public GameObject m_success;
    public GameObject m_next;

    public void UpdateDisplay()
    {
        Mission mission = Game.User.MissionCurrent;
        if (mission != null)
        {
            int goal = mission.Data.m_goalValue;
            m_description.text = mission.Description;
            // Capped at the goal, so a score of 130 against a goal of 100 shows 100/100.
            m_progression.text = Mathf.Min(mission.m_progression, goal) + "/" + goal;
            m_success.SetActive(mission.Success);
            m_next.SetActive(mission.Success);
        }
    }

    public void Next()
    {
        if (Game.User.MissionCurrent != null && Game.User.MissionCurrent.Success)
        {
            MissionSystem.RefreshMission();
            UpdateDisplay();
        }
    }
}
