/*
 * Shows the round's formatted score and shares it with a screenshot; ShareScoreEvent is published
 * after the share call returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShareScoreEvent
{
    public ShareScoreEvent()
    {
    }
}

public class ScreenshotController : MonoBehaviour
{
    public GameObject m_prefabShare;
    public Text m_score;
    public GameObject m_hide;

    public void UpdateDisplay()
    {
        m_score.text = Obdevel.Utils.FormatNumber(GameController.Score);
    }

    public void DisableHide(bool p_disable)
    {
        // Passing true hides m_hide.
        m_hide.SetActive(!p_disable);
    }

    // Fills the share prefab with the score before capturing it, as SkinSettingDisplay.Share does.
    public void Share()
    {
        string score = Obdevel.Utils.FormatNumber(GameController.Score);
        // Only the first Text under the prefab receives the score.
        m_prefabShare.GetComponentInChildren<Text>().text = score;
        ScreenshotSystem.CaptureScreenshot(m_prefabShare);
        // [X] in the localized text becomes the same formatted score that the prefab shows.
        NativeShare.Share(LanguageManager.GetStringForKey("share.score").Replace("[X]", score), ScreenshotSystem.FilePath(), 0.25f);
        NotificationSystem.Publish(new ShareScoreEvent());
    }
}
