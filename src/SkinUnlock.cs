using System.Collections.Generic;
using UnityEngine;

using Obdevel;

// Grants the skins paid for or unlocked before the scene reloaded, one popup each.
public class SkinUnlock : MonoBehaviour
{
    public GameObject m_prefab;

    void Start()
    {
        List<int> ids = Game.User.m_animationSkinUnlocked;
        while (ids.Count > 0)
        {
            SkinSetting setting = Game.Data.m_skins.Find(s => s.m_id == ids[0]);
            if (setting != null)
            {
                Popup.Display(m_prefab, true).GetComponentInChildren<SkinSettingDisplay>().SetSetting(setting);
                Game.AddSkin(setting);
                Game.User.m_newSkin = setting.m_id;
            }
            ids.RemoveAt(0);
        }
        Game.SaveUser();
    }
}
