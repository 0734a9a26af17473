/*
 * Picks a skin at random, weighted by SkinSetting.Rate, from either the unowned or the owned
 * skins. Each GetRandom call rebuilds both pools in the static lists through InitThreshold. The
 * pools leave out excluded ids and, on request, all skins that are not MiniGame.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RandomSkin
{
    private static float _totalUserSkins;

    private static float _totalNewSkins;

    private static List<SkinSetting> _userSkins;

    private static List<SkinSetting> _newSkins;

    private static void InitThreshold(bool p_miniGameOnly, List<int> p_excludeSkinId)
    {
        _totalNewSkins = 0f;
        _totalUserSkins = 0f;
        if (_userSkins == null)
        {
            _userSkins = new List<SkinSetting>();
        }
        else
        {
            _userSkins.Clear();
        }
        if (_newSkins == null)
        {
            _newSkins = new List<SkinSetting>();
        }
        else
        {
            _newSkins.Clear();
        }
        for (int i = 0; i < Obdevel.Game.Data.m_skins.Count; i++)
        {
            SkinSetting skinSetting = Obdevel.Game.Data.m_skins[i];
            float rate = skinSetting.Rate;
            if (p_excludeSkinId != null && p_excludeSkinId.Contains(skinSetting.m_id))
            {
                continue;
            }
            if (p_miniGameOnly && skinSetting.m_availability != Availability.MiniGame)
            {
                continue;
            }
            // Owned skins go to the user pool and unowned ones to the new pool; skins with a rate
            // of 0 or less join neither.
            if (Obdevel.Game.User.m_skins.Contains(skinSetting.m_id))
            {
				if( rate > 0 )
				{
	                _userSkins.Add(skinSetting);
	                _totalUserSkins += rate;
				}
            }
            else if (rate > 0)
            {
                _newSkins.Add(skinSetting);
                _totalNewSkins += rate;
            }
        }
    }

    public static SkinSetting GetRandom(bool p_new, bool p_miniGameOnly, List<int> p_excludeSkinId = null)
    {
        InitThreshold(p_miniGameOnly, p_excludeSkinId);
        float cumulativeRate = 0f;
        SkinSetting skinSetting = Obdevel.Game.Data.m_skins[0];
        // Example: pool rates 10, 25 and 10 give a total of 45. A roll of 30 passes cumulative 10
        // and stops at 35, so the second skin is chosen. An empty pool has a total of 0 and
        // returns m_skins[0].
        float roll = p_new ? Random.Range(0f, _totalNewSkins) : Random.Range(0f, _totalUserSkins);
        if (p_new)
        {
            for (int i = 0; i < _newSkins.Count; i++)
            {
                SkinSetting newSkin = _newSkins[i];
                cumulativeRate += newSkin.Rate;
                if (roll <= cumulativeRate)
                {
                    skinSetting = newSkin;
                    break;
                }
            }
        }
        else
        {
            for (int j = 0; j < _userSkins.Count; j++)
            {
                SkinSetting userSkin = _userSkins[j];
                cumulativeRate += userSkin.Rate;
                if (roll <= cumulativeRate)
                {
                    skinSetting = userSkin;
                    break;
                }
            }
        }
        return skinSetting;
    }
}
