/*
 * Holds one Text and replaces its contents on SetText.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreIncrementDisplay : MonoBehaviour
{
    public Text m_text;

    public void SetText(string p_text)
    {
        m_text.text = p_text;
    }
}
