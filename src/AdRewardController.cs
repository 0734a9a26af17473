using UnityEngine;
using UnityEngine.UI;

// The watch button calls DisplayAdVideo on the scene's AdSystem, which grants the reward.
public class AdRewardController : MonoBehaviour
{
    public Text m_reward;
    public ButtonDisplay m_button;

    public void UpdateDisplay()
    {
        m_reward.text = Obdevel.Utils.FormatNumber(FindObjectOfType<AdSystem>().m_currencyReward);
        m_button.SetEnable(AdSystem.IsReadyAdVideo());
    }
}
