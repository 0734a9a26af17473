/*
 * Sets up the shop screen: m_focusOnPack hides the skin list, m_displayGift shows the gift, and
 * each price label gets the store price of a product id.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public bool m_focusOnPack;
    public bool m_displayGift;
    public int m_startIndex;
    public GameObject m_packs;
    public GameObject m_skins;
    public GameObject m_gift;
    public List<Text> m_packPrices;
    public List<string> m_packIds;

    void Start()
    {
        m_skins.SetActive(!m_focusOnPack);
        m_gift.SetActive(m_displayGift);

        for (int i = 0; i < m_packPrices.Count; i++)
        {
            // Labels and ids pair by index, so m_packIds needs at least as many entries as
            // m_packPrices.
            m_packPrices[i].text = IAPSystem.Price(m_packIds[i]);
        }
    }

    public void BuyProduct(string p_id)
    {
        NotificationSystem.Publish(new BuyProductEvent("Shop"));
        IAPSystem.BuyProduct(p_id);
    }
}
