/*
 * Lets the player spend currency on a random free skin not yet owned. UpdateDisplay shows the
 * price and enables the button only when the currency suffices and such a skin exists. Play checks
 * the same again, charges the price, queues the skin id in m_animationSkinUnlocked, publishes the
 * events and reloads the game scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Obdevel;

public class MinigameController : MonoBehaviour
{
    public Text m_price;
    public ButtonDisplay m_button;

    private List<SkinSetting> FreeSkins()
    {
        return Game.Data.m_skins.FindAll(f => f.m_availability == Availability.Free && !Game.User.m_skins.Contains(f.m_id));
    }

    public void UpdateDisplay()
    {
        m_price.text = Utils.FormatNumber(Game.Data.m_priceMinigame);
        m_button.SetEnable(Game.User.m_currency >= Game.Data.m_priceMinigame && FreeSkins().Count > 0);
    }

    // The drawn skin is granted by the skin-unlock screen once the scene has reloaded.
    public void Play()
    {
        List<SkinSetting> skins = FreeSkins();
        if (Game.User.m_currency >= Game.Data.m_priceMinigame && skins.Count > 0)
        {
            // Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can be
            // drawn.
            int id = skins[Random.Range(0, skins.Count)].m_id;
            Game.User.m_currency -= Game.Data.m_priceMinigame;
            Game.User.m_animationSkinUnlocked.Add(id);
            NotificationSystem.Publish(new CurrencyUpdateEvent());
            NotificationSystem.Publish(new PurchaseCurrencyEvent(id.ToString(), "Minigame"));
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Pay, id));
            SceneSystem.Load("SceneGame", true);
        }
    }
}
