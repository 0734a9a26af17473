/*
 * Rewrites m_text every frame with the gift.next string, [T] replaced by the seconds until the
 * next gift; it is never hidden, so zero and negative times are formatted too.
 */
using Obdevel;
using UnityEngine;
using UnityEngine.UI;

public class NextGiftTimer : MonoBehaviour
{
    public Text m_text;
    void Start()
    {
        NotificationSystem.Subscribe(this);
        UpdateDisplay();
    }
    void UpdateDisplay()
    {
        int timestamp = Obdevel.Utils.Timestamp();
        int timeRemain = Game.User.m_nextGiftTimestamp - timestamp;

        if (m_text != null)
        {
            m_text.text = LanguageManager.GetStringForKey("gift.next").Replace("[T]", Obdevel.Utils.FormatTime(timeRemain));
        }
    }
    void Update()
    {
        UpdateDisplay();
    }
}
