using UnityEngine;

// The camera's blur effect settings; drawing them is the renderer's.
public class BlurBrightness : MonoBehaviour
{
    public float m_desaturate;
    public Color m_addColor;
    public Color m_multiplyColor;
}
