/*
 * Sets the background material's top and bottom colours each frame. Start switches to the current
 * game skin's gradient and delta when one is set. Both sample points cycle through the gradient
 * every 120 s of CurrentTime, with the bottom one m_delta ahead. Shark mode replaces both with
 * fixed colours.
 */
using UnityEngine;
using static Obdevel.Game;

public class GradientBackground : MonoBehaviour
{

    public Material m_material;
    public Gradient m_gradient;
    public float m_delta = .2f;

    private Gradient _currentGradient;
    private float _topOffset;
    private float _botOffset;

    public Color m_sharkModeTop;
    public Color m_sharkModeBot;
    void Start()
    {
        _currentGradient = m_gradient;
        if (GameController.Skin.m_gameSkin != null)
        {
            _currentGradient = GameController.Skin.m_gameSkin.m_gradient;
            m_delta = GameController.Skin.m_gameSkin.m_gradientDelta;
        }
    }
    void Update()
    {
        var globalOffset = Mathf.Repeat(GameController.CurrentTime, 120) / 120;
        _topOffset = Mathf.Repeat(globalOffset, 1);
        // The bottom sample wraps past the end of the gradient. For example, at time 108 the top
        // is 0.9 and the bottom, with delta 0.2, is 0.1.
        _botOffset = Mathf.Repeat(globalOffset + m_delta, 1);

        var bot = _currentGradient.Evaluate(_botOffset);
        var top = _currentGradient.Evaluate(_topOffset);
        if (GameController.SharkMode)
        {
            top = m_sharkModeTop;
            bot = m_sharkModeBot;
        }
        m_material.SetColor("_TopColor", top);
        m_material.SetColor("_BottomColor", bot);
    }
}
