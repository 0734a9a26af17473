/*
 * Sets m_text once in Awake to the localized string for m_key.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localize : MonoBehaviour {
	public Text m_text;
    public string m_key;

	// Use this for initialization
	void Awake () {
        m_text.text = LanguageManager.GetStringForKey(m_key);
	}
}
