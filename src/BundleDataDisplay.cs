/*
 * Shows a bundle's store price and names the skins in it that the user does not own yet. Start
 * resolves the bundle once by id from game data and fills the widgets; nothing refreshes them
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Obdevel;

public class BundleDataDisplay : MonoBehaviour
{
    public string m_bundleDataId;
    public Text m_price;
    public Text m_description;

    BundleData _bundleData;
    /// <summary>
    /// Searches the bundle list on every read and returns null when no id matches; Start keeps the
    /// result so the search runs once.
    /// </summary>
    public BundleData Data
    {
        get
        {
            return Game.Data.m_bundles.Find(
                delegate(BundleData b)
                {
                    return (b.m_id == m_bundleDataId);
                }
            );
        }
    }

    public List<SkinDisplay> m_skins;
    public List<GameObject> m_rootSkins;

    void Start()
    {
        _bundleData = Data;
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        if (_bundleData != null)
        {
            if (m_price != null)
            {
                m_price.text = IAPSystem.Price(_bundleData.m_id);
            }

            if (m_description != null)
            {
                string text = null;
                // Index i pairs each bundle skin with m_rootSkins[i] and m_skins[i], so both lists
                // need at least as many entries as the bundle has skins.
                for (int i = 0; i < _bundleData.m_skins.Count; i++)
                {
                    int skinId = _bundleData.m_skins[i];
                    if (!Game.User.m_skins.Contains(skinId))
                    {
                        SkinSetting setting = Game.Data.m_skins.Find(
                            delegate(SkinSetting s)
                            {
                                return (s.m_id == skinId);
                            }
                        );
                        // An unowned skin with no matching setting leaves its slot untouched and
                        // adds no name.
                        if (setting != null)
                        {
                            m_rootSkins[i].SetActive(true);
                            m_skins[i].SetSkin(setting);
                            if (!string.IsNullOrEmpty(text))
                            {
                                text += " + ";
                            }
                            // Names are joined with " + ": with skins A, B and C where B is owned,
                            // the text is "A + C", and if every skin is owned the text stays null.
                            text += setting.m_name;
                        }
                    }
                    else
                    {
                        m_rootSkins[i].SetActive(false);
                    }
                }

                m_description.text = text;
            }
        }
    }
}
