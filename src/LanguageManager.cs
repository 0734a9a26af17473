/*
 * Holds the active key-to-text dictionary, which Init loads lazily from LanguageSettings: the
 * device's system language first, then the default language. Lookups call Init each time, so while
 * no file loads they keep retrying, and they return the key itself when it has no entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageManager
{
    static SystemLanguage defaultLanguage = SystemLanguage.English;
	static SystemLanguage currentSystemLanguage = SystemLanguage.Unknown;
	static LanguageSettings languageSettings;
	static Dictionary<string, string> _languageDictionary;

	public static SystemLanguage DefaultLanguage {
		get {
			return defaultLanguage;
		}
		set {
			if(value != defaultLanguage){
				defaultLanguage = value;
			}
		}
	}

	public static SystemLanguage CurrentLanguage {
		get {
			Init();
			return currentSystemLanguage;
		}
	}

	public static LanguageSettings LanguageSettings {
		get {
			if( languageSettings == null ) {
                // Loaded once from Resources; an empty selected language is filled with the
                // default.
                languageSettings = Resources.Load<LanguageSettings>("LanguageSettings");
				if(string.IsNullOrEmpty(languageSettings.m_selectedLanguage)) {
					languageSettings.m_selectedLanguage = DefaultLanguage.ToString();
				}
			}
			return languageSettings;
		}
	}

	public static void SetLanguage(SystemLanguage language) {
		// The language changes even if its file is missing; the old dictionary then stays.
		currentSystemLanguage = language;
		Dictionary<string, string> newDictionary = LanguageSettings.LoadLanguageXML(currentSystemLanguage.ToString());
		if(newDictionary != null) {
			_languageDictionary = newDictionary;
		}
	}

	public static void Init() {
		if(_languageDictionary == null){
			currentSystemLanguage = Application.systemLanguage;
			Dictionary<string, string> newDictionary = LanguageSettings.LoadLanguageXML(currentSystemLanguage.ToString());
			if(newDictionary != null) {
				_languageDictionary = newDictionary;
			}
		}
		// Fallback, e.g. a system language of Welsh with no Welsh file switches to English.
		if(_languageDictionary == null){
			currentSystemLanguage = defaultLanguage;
			Dictionary<string, string> newDictionary = LanguageSettings.LoadLanguageXML(currentSystemLanguage.ToString());
			if(newDictionary != null) {
				_languageDictionary = newDictionary;
			}
		}
	}

	public static bool HasStringForKey(string p_key) {
		Init();
        if (string.IsNullOrEmpty(p_key))
        {
            return false;
        }
		if(_languageDictionary != null && _languageDictionary.ContainsKey(p_key)) 
        {
			return true;
		}
		return false;
	}

	public static string GetStringForKey(string p_key) {
		Init();
        if (string.IsNullOrEmpty(p_key))
        {
            return string.Empty;
        }
		// An empty key gives empty text, and a missing entry gives the key itself, so gift.next
		// would show as written.
		if(_languageDictionary == null) {
			return p_key;
		}
		if(_languageDictionary.ContainsKey(p_key)) {
			return _languageDictionary[p_key];
		}
		return p_key;
	}
}
