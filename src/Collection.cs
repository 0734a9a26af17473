/*
 * Runs the skin collection screen. On the first Update with m_root set, it rebuilds the scroll
 * snap pages from the skin data, jumps to the selected skin, and then follows the scroll snap's
 * CurrentPage each frame, switching the lock, info, share and play widgets for the centered skin.
 * The button handlers act on the skin at _index, so Unlock, Pay and PayCurrency need a skin page
 * (index 1 or more) to be centered. The alert badge follows User.m_newSkin; it is refreshed in
 * Start and on every DisplayCollectionEvent. With m_root null, the instance only shows the counter
 * and the alert.
 */
using Obdevel;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

/// <summary>
/// Swipeable skin collection screen. Page 0 of the scroll snap is the random-skin cell; page N
/// shows Obdevel.Game.Data.m_skins[N - 1], so _index is always one ahead of the skin list index.
/// </summary>
public class Collection : MonoBehaviour
{
    public GameObject m_prefabCell;

    public GameObject m_prefabRandom;

    public Transform m_root;

    public Text m_counter;

    public HorizontalScrollSnap m_horizontalScrollSnap;

    public SkinSettingDisplay m_display;

    public GameObject m_random;

    public GameObject m_play;

    public GameObject m_locked;

    public GameObject m_lockedFacebook;

    public GameObject m_lockedGame;

    public GameObject m_lockedPayCurrency;

    public Image m_lockedGameIcon;

    public Text m_lockedCurrencyPrice;

    public GameObject m_share;

    public GameObject m_shareLocked;

    public GameObject m_new;

    public GameObject m_special;

    public GameObject m_infoFacebook;

    public GameObject m_infoDownloadGame;

    public GameObject m_infoRateGame;

    [FormerlySerializedAs("m_doubleEggs")]

    public GameObject m_doubleCurrency;

    [FormerlySerializedAs("m_doubleFishing")]

    public GameObject m_doubleMinigame;

    public GameObject m_unlimitedMission;

    public Animation m_animationRandom;

    public GameObject m_alert;

    private int _index;

    private bool _init;

    private void Start()
    {
        // Registers with NotificationSystem; HandleEvent below is the handler for
        // DisplayCollectionEvent.
        NotificationSystem.Subscribe(this);
        if (m_counter != null)
        {
            // Shows owned over total skins, for example 12 owned of 40 gives "12/40". It is set
            // only here, in Start.
            m_counter.text = Obdevel.Game.User.m_skins.Count + "/" + Obdevel.Game.Data.m_skins.Count;
        }
        if (m_root != null)
        {
            // Only the full collection instance (with m_root) publishes, so listeners such as
            // alert badges refresh when the screen opens.
            NotificationSystem.Publish(new DisplayCollectionEvent());
        }
        UpdateAlert();
    }

    private void OnDestroy()
    {
        if (m_root != null)
        {
            // Leaving the screen clears the new-skin marker to -1, the "none" value that
            // UpdateAlert tests. The publish that follows lets every subscribed badge hide itself.
            Obdevel.Game.User.m_newSkin = -1;
            NotificationSystem.Publish(new DisplayCollectionEvent());
        }
    }

	public void HandleEvent( DisplayCollectionEvent p_event )
    {
        UpdateAlert();
    }
    
    /// <summary>
    /// Page 0 turns on random selection and keeps m_skinSelected unchanged, and its event carries a
    /// null setting. Other pages store the skin id. Ownership is not checked here; UpdateCurrent
    /// shows m_play only for owned skins.
    /// </summary>
    public void SelectSkin()
    {
        SkinSetting skinSetting = null;
        if (_index == 0)
        {
            Obdevel.Game.User.m_randomSelection = true;
        }
        else
        {
            Obdevel.Game.User.m_randomSelection = false;
            skinSetting = Obdevel.Game.Data.m_skins[_index - 1];
            Obdevel.Game.User.m_skinSelected = skinSetting.m_id;
        }
        NotificationSystem.Publish(new SkinSelectionEvent(skinSetting, true));
        SceneSystem.Load("SceneGame", true);
    }

    /// <summary>
    /// Must be called with a skin page centered; on page 0 the list index would be -1. It opens the
    /// skin's Android link and, after half a second, runs the promotion unlock.
    /// </summary>
    public void Unlock()
    {
        SkinSetting skinSetting = Obdevel.Game.Data.m_skins[_index - 1];
        if (!Obdevel.Game.User.m_skins.Contains(skinSetting.m_id))
        {
            Application.OpenURL(skinSetting.m_urlAndroid);
            StartCoroutine(Unlocking(0.5f, skinSetting));
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time. The coroutine ends if this object is destroyed before the
    /// delay passes.
    /// </summary>
    private IEnumerator Unlocking(float p_delay, SkinSetting p_setting)
    {
        yield return new WaitForSeconds(p_delay);
        // Ownership is checked again after the delay, because the skin may have been granted in
        // the meantime.
        if (!Obdevel.Game.User.m_skins.Contains(p_setting.m_id))
        {
            // Queues the id for the unlock animation and announces it as a Promotion unlock before
            // the game scene reloads.
            Obdevel.Game.User.m_animationSkinUnlocked.Add(p_setting.m_id);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, p_setting.m_id));
            SceneSystem.Load("SceneGame", true);
        }
    }

    public void Pay()
    {
        SkinSetting skinSetting = Obdevel.Game.Data.m_skins[_index - 1];
        if (!Obdevel.Game.User.m_skins.Contains(skinSetting.m_id))
        {
            // The purchase event carries "Collection" as its source. The IAP product id is the
            // skin id as text, so id 42 buys product "42".
            NotificationSystem.Publish(new BuyProductEvent("Collection"));
            IAPSystem.BuyProduct(skinSetting.m_id.ToString());
        }
    }

    public void PayCurrency()
    {
        SkinSetting skinSetting = Obdevel.Game.Data.m_skins[_index - 1];
        if (!Obdevel.Game.User.m_skins.Contains(skinSetting.m_id))
        {
            // Example: with 500 currency and a price of 300, 200 is left and the game scene loads.
            // With 200 currency the shop popup opens instead.
            if (Obdevel.Game.User.m_currency >= skinSetting.m_currencyPrice)
            {
                // Stops the same id from being queued twice for the unlock animation if the button
                // is pressed again before the scene loads.
                if (!Obdevel.Game.User.m_animationSkinUnlocked.Contains(skinSetting.m_id))
                {
                    Obdevel.Game.User.m_animationSkinUnlocked.Add(skinSetting.m_id);
                }
                Obdevel.Game.User.m_currency -= skinSetting.m_currencyPrice;
                NotificationSystem.Publish(new CurrencyUpdateEvent());
                NotificationSystem.Publish(new PurchaseCurrencyEvent(skinSetting.m_id.ToString(), "Collection"));
                SceneSystem.Load("SceneGame", true);
            }
            else
            {
                // Sets the shop component's flags for this Display call, then puts them back
                // afterward so later openings from elsewhere use the defaults.
                Shop shop = Obdevel.Game.Data.m_shop.GetComponent<Shop>();
                shop.m_focusOnPack = true;
                shop.m_displayGift = false;
                shop.m_startIndex = 0;
                Popup.Display(Obdevel.Game.Data.m_shop, true);
                shop.m_startIndex = 0;
                shop.m_focusOnPack = false;
                shop.m_displayGift = false;
            }
        }
    }

    private void UpdateAlert()
    {
        if (m_alert != null)
        {
            m_alert.SetActive(Obdevel.Game.User.m_newSkin >= 0);
        }
    }

    /// <summary>
    /// Clears m_root, then adds the random cell first and one cell per skin in data order, so child
    /// i matches page i and skin i - 1.
    /// </summary>
    private void UpdateDisplay()
    {
        if (m_root == null)
        {
            return;
        }
        for (int childIndex = m_root.childCount - 1; childIndex >= 0; childIndex--)
        {
            Destroy(m_root.GetChild(childIndex).gameObject);
        }
        GameObject randomCell = Instantiate(m_prefabRandom);
        m_horizontalScrollSnap.AddChild(randomCell);
        for (int i = 0; i < Obdevel.Game.Data.m_skins.Count; i++)
        {
            SkinSetting skinSetting = Obdevel.Game.Data.m_skins[i];
            GameObject cell = Instantiate(m_prefabCell);
            cell.transform.localPosition = Vector3.zero;
            cell.GetComponent<SkinSettingDisplay>().SetSetting(skinSetting);
            m_horizontalScrollSnap.AddChild(cell);
        }
        // AddChild only reparents, so the pages are positioned by this single refresh once all
        // cells are in.
        m_horizontalScrollSnap.RefreshPos();
    }

    private void Update()
    {
        if (m_root == null)
        {
            return;
        }
        // Setup waits for the first Update so HorizontalScrollSnap.Start has already set the
        // scroll rect and container that AddChild and GoToScreen use.
        if (!_init)
        {
            _init = true;
            SkinSetting skinSelected = Obdevel.Game.User.SkinSelected;
            if (skinSelected != null)
            {
                // A skin at list index 4 maps to page 5. If the skin is not found, IndexOf gives
                // -1 and the screen opens on the random page 0.
                _index = Obdevel.Game.Data.m_skins.IndexOf(skinSelected) + 1;
            }
            else
            {
                _index = 0;
            }
            UpdateDisplay();
            m_horizontalScrollSnap.GoToScreen(_index);
            // Called with the unchanged index: the previous-cell step re-enables that cell's
            // image, and the new-cell step hides it again under the overlay display.
            UpdateCurrent(_index);
        }
        else if (_index != m_horizontalScrollSnap.CurrentPage)
        {
            // Follows the scroll snap whenever it reports another page, as during a drag or a
            // snap.
            UpdateCurrent(m_horizontalScrollSnap.CurrentPage);
        }
    }

    private void UpdateCurrent(int p_newIndex)
    {
        if (m_root == null)
        {
            return;
        }
        AudioSystem.PlaySFX("UIScrollStep");
        // Restores the image of the cell that was centered, because the centered cell's image
        // stays hidden while m_random or m_display covers it.
        if (_index > 0)
        {
            m_root.GetChild(_index).GetComponent<SkinSettingDisplay>().m_image.enabled = true;
        }
        else
        {
            m_root.GetChild(0).GetComponentInChildren<Image>().enabled = true;
        }
        _index = p_newIndex;
        // The random page hides every skin widget and shows only the random panel and the play
        // button, then restarts its animation.
        if (_index == 0)
        {
            m_random.SetActive(true);
            m_display.gameObject.SetActive(false);
            m_root.GetChild(0).GetComponentInChildren<Image>().enabled = false;
            m_locked.SetActive(false);
            m_lockedFacebook.SetActive(false);
            m_lockedGame.SetActive(false);
            m_lockedPayCurrency.SetActive(false);
            m_special.SetActive(false);
            m_infoDownloadGame.SetActive(false);
            m_infoRateGame.SetActive(false);
            m_infoFacebook.SetActive(false);
            m_doubleMinigame.SetActive(false);
            m_doubleCurrency.SetActive(false);
            m_unlimitedMission.SetActive(false);
            if (m_new != null)
            {
                m_new.SetActive(false);
            }
            m_play.SetActive(true);
            m_share.SetActive(false);
            m_shareLocked.SetActive(false);
            if (m_animationRandom != null)
            {
                m_animationRandom.Rewind();
                m_animationRandom.Play();
            }
            return;
        }
        m_random.SetActive(false);
        m_display.gameObject.SetActive(true);
        m_root.GetChild(_index).GetComponent<SkinSettingDisplay>().m_image.enabled = false;
        SkinSetting skinSetting = Obdevel.Game.Data.m_skins[_index - 1];
        if (m_new != null)
        {
            m_new.SetActive(skinSetting.m_id == Obdevel.Game.User.m_newSkin);
        }
        m_display.SetSetting(skinSetting);
        bool owned = Obdevel.Game.User.m_skins.Contains(skinSetting.m_id);
        // Each lock widget covers its own availability: Special or MiniGame, Facebook,
        // PromotedGame or RateGame, and PayCurrency with a price above 0. An owned skin hides them
        // all. A PayCurrency skin priced at 0 shows no lock widget and no play button.
        m_locked.SetActive(!owned && (skinSetting.m_availability == Availability.Special || skinSetting.m_availability == Availability.MiniGame));
        m_lockedFacebook.SetActive(!owned && skinSetting.m_availability == Availability.Facebook);
        m_lockedGame.SetActive(!owned && (skinSetting.m_availability == Availability.PromotedGame || skinSetting.m_availability == Availability.RateGame));
        m_lockedPayCurrency.SetActive(!owned && skinSetting.m_availability == Availability.PayCurrency && skinSetting.m_currencyPrice > 0);
        m_play.SetActive(owned);
        m_share.SetActive(owned);
        m_shareLocked.SetActive(!owned);
        m_special.SetActive(!owned && skinSetting.m_availability == Availability.Special);
        m_infoDownloadGame.SetActive(!owned && skinSetting.m_availability == Availability.PromotedGame);
        m_infoRateGame.SetActive(!owned && skinSetting.m_availability == Availability.RateGame);
        m_infoFacebook.SetActive(!owned && skinSetting.m_availability == Availability.Facebook);
        // These perk labels depend only on the skin id and show whether or not the skin is owned.
        m_doubleMinigame.SetActive(skinSetting.m_id == 34);
        m_doubleCurrency.SetActive(skinSetting.m_id == 33);
        m_unlimitedMission.SetActive(skinSetting.m_id == 126);
        // The price text changes only for PayCurrency skins; for others it keeps the old text,
        // while its lock widget is hidden.
        if (skinSetting.m_availability == Availability.PayCurrency)
        {
            m_lockedCurrencyPrice.text = Obdevel.Utils.FormatNumber(skinSetting.m_currencyPrice);
        }
        // A skin without an icon leaves the previous skin's icon in place.
        if (skinSetting.m_icon != null)
        {
            m_lockedGameIcon.sprite = skinSetting.m_icon;
        }
    }
}
