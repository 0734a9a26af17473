/*
 * Editor-created asset that holds the game's shared configuration: skin, mission, bundle and pack
 * lists, UI sprites and colors, prefabs, and the minigame price. Other classes read it through
 * Obdevel.Game.Data.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class GameData : ScriptableObject
{
	public string m_link;
	/// <summary>
	/// Currency threshold used to tell whether the minigame is affordable. Promote charges twice
	/// this amount for free and minigame skins.
	/// </summary>
	public int m_priceMinigame;
	public GameObject m_blood;
	public List<SkinSetting> m_skins;
	public List<MissionData> m_missions;
	public Sprite m_buttonLarge;
	public Sprite m_buttonLargeDisabled;
	public Sprite m_button;
	public Sprite m_buttonDisabled;
	public Material m_materialFish;
	public Material m_materialFishFlash;
	public GameObject m_feedbackCapture;
	public GameObject m_feedbackCollect;
	public GameObject m_shareSkin;
	public GameObject m_shop;
	public GameObject m_rewardCurrency;
	public GameObject m_rewardGift;
	public AudioDB m_audioDB;
	public Color m_colorRare;
	public Color m_colorLegendary;
	public Color m_colorSpecial;
	public Sprite m_hookDouble;
	public Sprite m_hookNormal;
	public Sprite m_hookIconDouble;
	public Sprite m_hookIconNormal;
	public List<int> m_excludeSkinId;
	public GameSkinSetting m_defaultGameSkin;
	public List<BundleData> m_bundles;
	public List<ShopPackData> m_packs;
	public Sprite m_shopBackgroundBlue;
	public Sprite m_shopBackgroundGrey;
}
