/*
 * Hands out timed currency gifts: Claim works only once RemainingTime is zero or less, takes the
 * next amount from a shuffled per-user stack of the eight template values, and restarts the
 * cooldown from Timer. UnlockPromoteSkin opens a skin's Android URL and, after half a second,
 * grants its unlock animation through a coroutine on the single instance.
 */
using Obdevel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GiftSystem : MonoBehaviour
{
    static GiftSystem Instance;
    static int[] giftRewardTemplate = new int[]{ 150, 150, 150, 150, 150, 300, 300, 500 };
    public static int LastReward = 0;
    /// <summary>
    /// Cooldown in seconds chosen by claims so far: 180 when none were claimed, 600 after one, then
    /// 10800 (3 h). Claim reads it before incrementing, so the first claim starts a 180 s wait.
    /// </summary>
    public static int Timer
    {
        get
        {
            if (Game.User.m_giftCounter == 0)
            {
                return 180;
            }
            else if (Game.User.m_giftCounter == 1)
            {
                return 600;
            }
            return 3600 * 3;
        }
    }
    public static int RemainingTime
    {
        get
        {
            int timestamp = Obdevel.Utils.Timestamp();
            return Game.User.m_nextGiftTimestamp - timestamp;
        }
    }
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            NotificationSystem.Subscribe(this);
        }
    }
    public static int Claim()
    {
        int reward = 0;
        if (RemainingTime <= 0)
        {
            if (Game.User.m_giftStack.Count == 0)
            {
                NewGiftStack();
            }
            // Each refill of eight pays 1850 in total; owning skin 33 doubles a drawn 300 to 600.
            reward = Game.User.m_giftStack[0];
            if (Game.User.m_skins.Contains(33))
                reward *= 2;
            Game.User.m_giftStack.RemoveAt(0);
            Game.User.m_nextGiftTimestamp = Obdevel.Utils.Timestamp() + Timer;
            Game.User.AddCurrency(reward);
            Game.User.m_giftCounter += 1;

            LastReward = reward;
        }
        return reward;
    }
    public static void NewGiftStack()
    {
        System.Random rnd = new System.Random();
        // Shuffles by sorting on random keys.
        int[] stack = giftRewardTemplate.OrderBy(x => rnd.Next()).ToArray();
        Game.User.m_giftStack.Clear();
        Game.User.m_giftStack.AddRange(stack);
    }
    public static void UnlockPromoteSkin(SkinSetting p_setting)
    {
        if (p_setting != null)
        {
            float delay = 0.5f;
            Application.OpenURL(p_setting.m_urlAndroid);
            if (!Game.User.m_skins.Contains(p_setting.m_id))
                Instance.StartCoroutine(Instance.Unlocking(delay, p_setting));
        }
    }

    IEnumerator Unlocking(float p_delay, SkinSetting p_setting)
    {
        yield return new WaitForSeconds(p_delay);
        // Ownership is checked again after the wait.
        if (!Game.User.m_skins.Contains(p_setting.m_id))
        {
            Game.User.m_animationSkinUnlocked.Add(p_setting.m_id);
            NotificationSystem.Publish(new NewSkinEvent(SkinUnlockType.Promotion, p_setting.m_id));
            SceneSystem.Load("SceneGame", true);
        }
    }
}
