/*
 * Runs the gift screen: with an animator, Start waits one second and calls Claim, which claims
 * once through GiftSystem.Claim, shows the amount in the RewardDisplay on this object and starts
 * StartAnimation. That method hides the buttons and schedules by Invoke the reward effect, a
 * sound, a CurrencyUpdateEvent and EnableButtons. A DoubleReward WatchAdEvent replays the same
 * animation, and the countdown text is refreshed every frame.
 */
using System.Linq;
using System;
using Obdevel;
using UnityEngine;
using UnityEngine.UI;

public class GiftController : MonoBehaviour
{
    public Text m_text;
    public GameObject m_next;
    public GameObject m_reminder;
    public GameObject m_popup;
    public Animator m_animator;

    public GameObject m_buttonRoot;
    public GameObject m_buttonContinue;
    public GameObject m_buttonDoubleReward;
    public GameObject m_reward;
    public GenerateItem m_rewardFX;
    public GameObject m_nextTimer;
    public GameObject m_rootReward;
    public GameObject m_rootClaim;

    /// <summary>
    /// Set by a DoubleReward ad event so EnableButtons never offers doubling twice on this screen.
    /// </summary>
    bool _doubleRewardUsed = false;
    /// <summary>
    /// Makes Claim run at most once per controller.
    /// </summary>
    bool _claimUsed = false;
    public SkinDisplay m_promoteCurrency;

    // Use this for initialization
    void Start ()
    {
        SkinSetting promoteCurrency = Game.Data.m_skins.Find(s => s.m_id == 33);
        if(m_promoteCurrency != null && promoteCurrency != null)
        {
            m_promoteCurrency.SetSkin(promoteCurrency);
        }
        NotificationSystem.Subscribe(this);
        UpdateDisplay();
        if(m_animator != null)
        {
            m_rootClaim.SetActive(true);
            m_rootReward.SetActive(false);
            Invoke("Claim", 1.0f);
        }
    }

    public void OpenPopup()
    {
        float nextGiftRemain = GiftSystem.RemainingTime;
        if (nextGiftRemain <= 0)
        {
            GameObject popup = Popup.Display(m_popup);
            CurrencyDisplay currency = popup.GetComponent<CurrencyDisplay>();
            currency.m_text.text = Obdevel.Utils.FormatNumber(Game.User.m_currency);
        }
    }
    void StartAnimation(float p_delay = 0.0f)
    {
        if (m_animator != null)
        {
            // After p_delay the reward effect runs at once, the sound at 0.75 s, and the buttons
            // and notification at 1.75 s; with p_delay 0.25 these land at 0.25, 1.0 and 2.0 s.
            float delay = 0.75f + 1.0f + p_delay;
            m_animator.SetTrigger("Claim");
            if (m_buttonContinue != null)
                m_buttonContinue.SetActive(false);
            if (m_buttonRoot != null)
                m_buttonRoot.SetActive(false);
            Invoke("PlaySound", 0.75f + p_delay);
            Invoke("GenerateReward", p_delay);
            Invoke("SendNotification", delay);
            Invoke("EnableButtons", delay);
        }
    }
    public void PlaySoundPop()
    {
        AudioSystem.PlaySFX("RewardPop");
    }
    public void PlaySound()
    {
        AudioSystem.PlaySFX("Reward");
    }
    public void GenerateReward()
    {
        if (m_rewardFX != null)
        {
            m_rewardFX.Generate();
        }
    }

    public void HandleEvent(WatchAdEvent p_event)
    {
        if (p_event.m_type == AdType.DoubleReward)
        {
            _doubleRewardUsed = true;
            if (m_animator != null)
            {
                // Restarts the Claim state on layer 0 from a quarter of its length before
                // rescheduling with no delay.
                m_animator.CrossFade("Claim", 0.0f, 0, 0.25f);
            }
            Invoke("PlaySoundPop", 0.1f);
            StartAnimation();
        }
    }

    public void SendNotification()
    {
        NotificationSystem.Publish(new CurrencyUpdateEvent());
    }
	
    void EnableButtons()
    {
        // Claim has already incremented the count, so after the first ever gift (count 1) doubling
        // is not offered; owning skin 33, which already doubles rewards in GiftSystem.Claim, also
        // hides it.
        bool doubleReward = (!_doubleRewardUsed && AdSystem.IsReadyAdVideo() && Game.User.m_giftCounter > 1 && !Game.User.m_skins.Contains(33));
        if (m_buttonContinue != null)
            m_buttonContinue.SetActive(true);
        if (m_buttonRoot != null)
            m_buttonRoot.SetActive(doubleReward || GiftSystem.RemainingTime > 0);
        if (m_buttonDoubleReward != null)
        {
            m_buttonDoubleReward.SetActive(doubleReward);
            // The ad is announced with GiftSystem.LastReward only if the button is really visible,
            // which also depends on its parents.
            if (m_buttonDoubleReward.activeInHierarchy)
            {
                NotificationSystem.Publish(new DisplayAdEvent(AdType.DoubleReward, GiftSystem.LastReward));
            }
        }
        if (m_nextTimer != null)
            m_nextTimer.SetActive(GiftSystem.RemainingTime > 0);
    }
    public void UpdateDisplay()
    {
        int timeRemain = GiftSystem.RemainingTime;
        if (m_text != null)
        {
            // Hidden when RemainingTime is zero or below, meaning a gift is ready.
            m_text.gameObject.SetActive(timeRemain > 0);
            m_text.text = LanguageManager.GetStringForKey("gift.next").Replace("[T]", Obdevel.Utils.FormatTime(timeRemain));
        }

        if (m_reminder != null)
        {
            m_reminder.SetActive(false);
        }
    }
    void Update()
    {
        UpdateDisplay();
    }
	
    public void Claim()
    {
        if(!_claimUsed)
        {
            _claimUsed = true;
            // Yields 0 and changes nothing while the timer runs; that 0 is still displayed and
            // animated.
            int reward = GiftSystem.Claim();
            NotificationSystem.Publish(new ClaimGiftEvent());

            // Needs a RewardDisplay on this GameObject.
            RewardDisplay display = GetComponent<RewardDisplay>();
            display.SetReward(reward);
            AudioSystem.PlaySFX("RewardPressed");
            Invoke("PlaySoundPop", 0.6f);
            StartAnimation(0.25f);
        }
    }
    public void RegisterPush()
    {
        NotificationSystem.Publish(new ReminderGiftEvent());
        Game.User.m_localNotificationReminderAsked = true;
        UpdateDisplay();
        LocalNotificationSystem.RegisterPush();
    }
}
