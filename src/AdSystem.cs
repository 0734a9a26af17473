/*
 * Keeps one pending rewarded-ad offer and pays it out. A DisplayAdEvent replaces any earlier
 * offer, and DisplayAdVideo shows a video only while one is pending. Reward credits coins and
 * publishes currency and watch events once a video finishes.
 */
using Ads;
using Obdevel;
using UnityEngine;

public enum AdType
{
    DoubleReward,
    Currency
}

public class DisplayAdEvent
{
    public AdType m_type;
    public int m_reward;

    public DisplayAdEvent(AdType p_type, int p_reward = 0)
    {
        m_type = p_type;
        m_reward = p_reward;
    }
}

public class WatchAdEvent
{
    public AdType m_type;

    public WatchAdEvent(AdType p_type)
    {
        m_type = p_type;
    }
}

public class AdSystem : MonoBehaviour
{
    public int m_currencyReward;

    private DisplayAdEvent _offer;

    void Awake()
    {
        NotificationSystem.Subscribe(this);
    }

    public static bool IsReadySkippableVideo()
    {
        return AdNetwork.IsReady("video");
    }

    public static bool IsReadyAdVideo()
    {
        return AdNetwork.IsReady("rewardedVideo");
    }

    public static void DisplayAdSkippableVideo()
    {
        // The counters reset whether or not the video was finished.
        AdNetwork.Show("video", p_finished =>
        {
            Game.User.m_forcedAd = 0;
            Game.User.m_forcedAdTime = 0;
        });
    }

    public void HandleEvent(DisplayAdEvent p_event)
    {
        _offer = p_event;
    }

    public void DisplayAdVideo()
    {
        if (_offer != null)
        {
            AdNetwork.Show("rewardedVideo", Reward);
        }
    }

    void Reward(bool p_finished)
    {
        if (p_finished && _offer != null)
        {
            AdType type = _offer.m_type;
            // An offer amount of 0 means the default, so DisplayAdEvent(AdType.Currency) pays
            // m_currencyReward, 150 in the game scene.
            Game.User.AddCurrency(_offer.m_reward != 0 ? _offer.m_reward : m_currencyReward);
            _offer = null;
            NotificationSystem.Publish(new CurrencyUpdateEvent());
            NotificationSystem.Publish(new WatchAdEvent(type));
        }
    }
}
