/*
 * UI Text that, when m_Localized is on, replaces its text with the localized string and keeps the
 * original text as the key, putting it back on destroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/LocalizedText", 11)]
public class LocalizedText : Text
{
	public bool m_Localized = false;
	private string m_key;
	private bool m_isLocalized = false;
    public string Key
    {
        get
        {
            // Before Localize has run, the displayed text serves as the key.
            if (!String.IsNullOrEmpty(m_key))
            {
                return m_key;
            }
            return text;
        }
    }
    public bool IsLocalized
    {
        get
        {
            return m_isLocalized;
        }
    }

	void Awake(){
        if (m_Localized && !String.IsNullOrEmpty(text))
        {
            Localize();
        }
	}
	void OnDestroy(){
		RevertKey();
	}

	[ExecuteInEditMode]
	public void Localize(){
		if(m_Localized) {
			// The key is taken from the text only once, so repeated calls translate the original
			// key, not the translated text.
			if( String.IsNullOrEmpty(m_key) ){
				m_key = text;
			}
			
			text = LanguageManager.GetStringForKey(m_key);
			m_isLocalized = true;
		}
	}
	[ExecuteInEditMode]
	public void RevertKey(){
		if(m_Localized) {
			if(!String.IsNullOrEmpty(m_key) ){
				text = m_key;
			}
			
			// Cleared even when no key was stored.
			m_isLocalized = false;
		}
	}

	public void CopyValuesFromText(Text p_copyTextValue)
	{
		// A null source leaves everything unchanged.
		if (p_copyTextValue != null){
			text = p_copyTextValue.text;
			alignment = p_copyTextValue.alignment;
			color = p_copyTextValue.color;
			material = p_copyTextValue.material;
			font = p_copyTextValue.font;
			fontSize = p_copyTextValue.fontSize;
			fontStyle = p_copyTextValue.fontStyle;
			resizeTextForBestFit = p_copyTextValue.resizeTextForBestFit;
			resizeTextMaxSize = p_copyTextValue.resizeTextMaxSize;
			resizeTextMinSize = p_copyTextValue.resizeTextMinSize;
			supportRichText = p_copyTextValue.supportRichText;
		}
	}				
}
