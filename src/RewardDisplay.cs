/*
 * Writes a reward amount into m_reward, formatted by Obdevel.Utils.FormatNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardDisplay : MonoBehaviour
{
    public Text m_reward;

    public void SetReward(int p_reward)
    {
        m_reward.text = Obdevel.Utils.FormatNumber(p_reward);
    }
}
