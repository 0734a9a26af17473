/*
 * The user's serializable saved state, with its file path under persistentDataPath. A new user
 * owns skin 1, has it selected and has no missions. The helpers read the selected skin and the
 * current mission from the game data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class UserData
{
    public static string Path
    {
        get
        {
            return System.IO.Path.Combine(Application.persistentDataPath, "save.dat");
        }
    }

    public List<int> m_skins = new List<int> { 1 };
    public int m_skinSelected = 1;
    public bool m_randomSelection;
    public int m_currency;
    public int m_bestScore;
    public int m_bestScoreSpecial1;
    public int m_bestScoreSpecial2;
    public int m_purchaseCount;
    public int m_adWatchCount;
    public int m_shareCount;
    public int m_gameCounter;
    public int m_playTime;
    public int m_deadCount;
    public int m_forcedAd;
    public float m_forcedAdTime;
    public int m_forcedAdCounter;
    public int m_giftCounter;
    public int m_nextGiftTimestamp;
    public List<int> m_giftStack = new List<int>();
    public List<int> m_animationSkinUnlocked = new List<int>();
    /// <summary>
    /// -1 means no new skin; SkinUnlock sets it to the last skin it grants.
    /// </summary>
    public int m_newSkin = -1;
    public bool m_localNotificationReminderAsked;
    public bool m_mute;
    public List<Mission> m_missions = new List<Mission>();

    /// <summary>
    /// Null under random selection.
    /// </summary>
    public SkinSetting SkinSelected
    {
        get
        {
            // A selected id missing from the data also gives null.
            return m_randomSelection ? null : Obdevel.Game.Data.m_skins.Find(s => s.m_id == m_skinSelected);
        }
    }

    public Mission MissionCurrent
    {
        get
        {
            // The first entry is the current mission, the one MissionSystem replaces.
            return m_missions.Count > 0 ? m_missions[0] : null;
        }
    }

    public void AddCurrency(int p_amount)
    {
        m_currency += p_amount;
    }
}
