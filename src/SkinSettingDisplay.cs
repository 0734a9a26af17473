/*
 * Shows one SkinSetting on a card: name, rarity, hint, new badge and image tint, and passes the
 * skin to SkinDisplay for animation. An unowned skin counts as new, and with m_displayUnknownState
 * it is drawn in the unknown state. Share puts this skin on the shared card, captures it and hands
 * the image and a message to NativeShare.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinSettingDisplay : MonoBehaviour
{
    public Animation m_animation;

    public Text m_name;

    public Text m_rarity;

    public Text m_specialHint;

    public GameObject m_new;

    public bool m_displayUnknownState;

    public Image m_image;

    public Color m_colorUnknownState;

    public Color m_colorTextUnknownState;

    private SkinSetting _setting;

    private bool _newSkin;

    private bool _unknownState;
    
    public SkinDisplay m_display;

    public void Share()
    {
        // The shared card is set to this skin before the capture. "[X]" in the localized message
        // is replaced by the skin name.
        Obdevel.Game.Data.m_shareSkin.GetComponent<SkinSettingDisplay>().SetSetting(_setting);
        ScreenshotSystem.CaptureScreenshot(Obdevel.Game.Data.m_shareSkin);
		string message = LanguageManager.GetStringForKey("share.skin").Replace("[X]", _setting.m_name);
		NativeShare.Share(message, ScreenshotSystem.FilePath(), 0.25f);
        NotificationSystem.Publish(new ShareSkinEvent());
    }

    public void SetSetting(SkinSetting p_setting)
    {
        _setting = p_setting;
        // "New" here means not owned by the user.
        _newSkin = !Obdevel.Game.User.m_skins.Contains(_setting.m_id);
        _unknownState = m_displayUnknownState && _newSkin;
        UpdateDisplay();
        if (m_animation != null)
        {
            m_animation.Rewind();
            m_animation.Play();
        }
		if( m_display != null )
		{
			m_display.SetSkin(_setting);
		}
    }

    private void UpdateDisplay()
    {
        if (_setting == null)
        {
            return;
        }
        if (m_new != null)
        {
            m_new.SetActive(_newSkin);
        }
        if (m_name != null)
        {
            // Unknown Special skins show "???"; other unknown skins keep their name but use the
            // unknown text color.
            if (!_unknownState || _setting.m_availability != Availability.Special)
            {
                m_name.text = _setting.m_name;
            }
            else
            {
                m_name.text = "???";
            }
            if (!_unknownState)
            {
                m_name.color = Color.white;
            }
            else
            {
                m_name.color = m_colorTextUnknownState;
            }
        }
        if (m_rarity != null)
        {
            m_rarity.text = _setting.LocalizedRarity;
            m_rarity.gameObject.SetActive(_setting.m_rarity != Rarity.Common);
            m_rarity.color = _setting.ColorRarity;
        }
        if (m_specialHint != null)
        {
            m_specialHint.text = _setting.Hint;
        }
        if (m_image != null)
        {
            m_image.enabled = true;
            // Unknown Special skins show a black silhouette, other unknown skins
            // m_colorUnknownState, and known skins their plain colors.
            if (_unknownState)
            {
                if (_setting.m_availability != Availability.Special)
                {
                    m_image.color = m_colorUnknownState;
                }
                else
                {
                    m_image.color = Color.black;
                }
            }
            else
            {
                m_image.color = Color.white;
            }
        }
    }
}
