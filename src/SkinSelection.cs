/*
 * Selects an owned skin from a cell; an unowned skin is ignored. The event carries false, where
 * the collection's SelectSkin sends true. SetSetting must run before Select.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSelection : MonoBehaviour
{
    private SkinSetting _setting;

    private void Start()
    {
        NotificationSystem.Subscribe(this);
    }

    public void SetSetting(SkinSetting p_setting)
    {
        _setting = p_setting;
    }

    public void Select()
    {
        if (Obdevel.Game.User.m_skins.Contains(_setting.m_id))
        {
            Obdevel.Game.User.m_randomSelection = false;
            Obdevel.Game.User.m_skinSelected = _setting.m_id;
            NotificationSystem.Publish(new SkinSelectionEvent(_setting, false));
        }
    }
}
