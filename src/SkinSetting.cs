/*
 * Asset for one skin: id, price, availability, rarity, visuals and links. Computed properties give
 * its localized hint, rarity label, rarity color and random weight.
 */
using System;
using UnityEngine;

[CreateAssetMenu]
public class SkinSetting : ScriptableObject
{
    public string m_name;

    public int m_id;

    public int m_currencyPrice;

    public GameObject m_prefab;

    public RuntimeAnimatorController m_animator;

    public RuntimeAnimatorController m_animatorUI;

    public Vector3 m_trailOffset;

	[Space]
    public Texture m_blood;

	[Space]
    public bool m_canCapture;

    public Availability m_availability;

    public Rarity m_rarity;

    public int m_foodChainIndex;

    public Sprite m_icon;

    public string m_url;

    public string m_urlAndroid;

    public Material m_trail;

    public GameSkinSetting m_gameSkin;

    public string Hint
    {
        get
        {
            string hint = string.Empty;
            // Only ids defined in SpecialSkin get a hint. The key is built from the lowercased
            // member name, so a member named Foo reads "info.special.foo"; other ids give an empty
            // string.
            if (Enum.IsDefined(typeof(SpecialSkin), m_id))
            {
                SpecialSkin specialSkin = (SpecialSkin)m_id;
                hint = LanguageManager.GetStringForKey("info.special." + specialSkin.ToString().ToLower());
            }
            return hint;
        }
    }

    /// <summary>
    /// MiniGame skins weigh 25 and all others 10, so in RandomSkin a MiniGame skin is 2.5 times as
    /// likely to be drawn.
    /// </summary>
    public float Rate => (m_availability != Availability.MiniGame) ? 10 : 25;

    public string LocalizedRarity
    {
        get
        {
            if (m_rarity == Rarity.Common)
            {
                return string.Empty;
            }
            if (m_rarity == Rarity.Rare)
            {
                return LanguageManager.GetStringForKey("rarity.rare");
            }
            if (m_rarity == Rarity.Legendary)
            {
                return LanguageManager.GetStringForKey("rarity.legendary");
            }
            // Any rarity other than Common, Rare or Legendary gets the special label, and
            // ColorRarity below falls back the same way.
            return LanguageManager.GetStringForKey("rarity.special");
        }
    }

    public Color ColorRarity
    {
        get
        {
            if (m_rarity == Rarity.Common)
            {
                return Color.white;
            }
            if (m_rarity == Rarity.Rare)
            {
                return Obdevel.Game.Data.m_colorRare;
            }
            if (m_rarity == Rarity.Legendary)
            {
                return Obdevel.Game.Data.m_colorLegendary;
            }
            return Obdevel.Game.Data.m_colorSpecial;
        }
    }
}
