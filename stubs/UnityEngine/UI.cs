// Stand-in for the Unity engine's UI, event system and UnityEvent: the widgets keep their values and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction p_call) => _calls.Add(p_call);
        public void RemoveAllListeners() => _calls.Clear();
        public void Invoke() { foreach (UnityAction c in _calls.ToArray()) c(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class PointerEventData
    {
        public Vector2 position, delta, pressPosition;
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData p_eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData p_eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData p_eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public TextAnchor alignment;
        public Font font;
        public int fontSize = 14, resizeTextMinSize = 10, resizeTextMaxSize = 40;
        public FontStyle fontStyle;
        public bool resizeTextForBestFit, supportRichText = true;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition;
        public Vector2 velocity;
    }

    public class LayoutGroup : UIBehaviour { }

    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        /// <summary>
        /// This stub sums the sizeDelta.x of the active children plus the gaps between them, with
        /// no padding. Unity instead builds the value during layout from the children's preferred
        /// layout widths plus the group's padding.
        /// </summary>
        public float preferredWidth
        {
            get
            {
                List<RectTransform> children = transform.Cast<Transform>().OfType<RectTransform>().Where(t => t.gameObject.activeSelf).ToList();
                return children.Sum(t => t.sizeDelta.x) + spacing * Math.Max(0, children.Count - 1);
            }
        }
    }
}
