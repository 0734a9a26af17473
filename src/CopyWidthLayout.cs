/*
 * Each frame, sets this RectTransform's width to the layout group's preferred width, but only when
 * they differ, and keeps the height. sizeDelta equals the width only when the anchors are not
 * stretched horizontally.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopyWidthLayout : MonoBehaviour {

    public HorizontalLayoutGroup m_layout;
    RectTransform _transform;
	void Start ()
    {
        _transform = GetComponent<RectTransform>();
	}
	
	void Update () {
        if (m_layout != null)
        {
            if (m_layout.preferredWidth != _transform.rect.size.x)
            {
                _transform.sizeDelta = new Vector2(m_layout.preferredWidth, _transform.sizeDelta.y);
            }
        }
	}
}
