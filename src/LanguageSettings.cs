/*
 * Asset that parses a language file from Resources/Languages into a key-to-text dictionary,
 * picking the TextAsset whose name equals the language, such as English; returns null when no file
 * matches.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
[CreateAssetMenu]
public class LanguageSettings : ScriptableObject {

	[HideInInspector]
	public string m_selectedLanguage;

	List<string> _keys = new List<string>();

	public List<string> Keys
	{
		get	{
			return _keys;
		}
	}
	public void AddKey(string p_key)
	{
		// Duplicates are ignored.
		if(!_keys.Contains(p_key)){
			_keys.Add(p_key);
		}
	}

	public Dictionary<string, string> LoadLanguageXML(string p_language = null)
	{
		if(string.IsNullOrEmpty(p_language)){
			p_language = m_selectedLanguage;
		}
		Dictionary<string, string> result = null;

        List<TextAsset> list = Resources.LoadAll<TextAsset>("Languages/").ToList();
		TextAsset asset = list.Find(l => l.name == p_language);
        if (asset != null)
        {
			result = new Dictionary<string, string>();
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(asset.text);
			XmlElement elmRoot = xmlDoc.DocumentElement;
			// Every child of the root must be an element with a Key attribute; a repeated key
			// makes Dictionary.Add throw.
			foreach(XmlElement elm in elmRoot.ChildNodes) {
				result.Add( elm.Attributes["Key"].Value, elm.InnerText );
			}
		}
		return result;
    }
}
