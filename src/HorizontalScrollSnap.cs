/*
 * Lays the scroll rect's content children side by side, PageStep apart, records the content
 * position that centers each page, and snaps to the nearest one. DistributePages rebuilds the page
 * positions and count; it runs in Start, RefreshPos and RemoveChild. Pages added with AddChild are
 * positioned only after RefreshPos. The drag callbacks keep _dragging current. OnValueChanged
 * either starts an eased move, run by Update, toward the nearest page or only tracks it.
 * CurrentPage exposes the result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
public class HorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public Vector2 m_panelDimensions;

    public int PageStep;

    public float transitionSpeed = 7.5f;

    private Transform _screensContainer;

    private int _screens = 1;

    private List<Vector3> _positions;

    private ScrollRect _scroll_rect;

    private Vector3 _lerp_target;

    private bool _lerp;

    /// <summary>
    /// Starts true, so OnValueChanged does not snap before the first drag has ended.
    /// </summary>
    private bool _dragging = true;

    private int _offset;

    public float m_threshold;

    private int _currentScreen;

    public int CurrentPage => _currentScreen;

    private void Start()
    {
        _scroll_rect = gameObject.GetComponent<ScrollRect>();
        // Half the viewport width, cut to whole units, is added to every page's x; a width of 720
        // gives 360.
        _offset = (int)_scroll_rect.GetComponent<RectTransform>().rect.size.x / 2;
        _screensContainer = _scroll_rect.content;
        DistributePages();
        _lerp = false;
        // With one page or none there is nothing to scroll, so the position stays at the start.
        _scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)_currentScreen / (_screens - 1) : 0f;
    }

    public void AddChild(GameObject GO)
    {
        // Resets the scroll to the start before reparenting. The new page gets no size or position
        // until RefreshPos.
        _scroll_rect.horizontalNormalizedPosition = 0f;
        GO.transform.SetParent(_screensContainer, false);
    }

    public void RefreshPos()
    {
        DistributePages();
        _scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)_currentScreen / (_screens - 1) : 0f;
    }

    private void Update()
    {
        if (_lerp)
        {
            // Eases toward the target; at 7.5 and 60 fps each frame covers 12.5% of the remaining
            // distance. The move stops within 0.005 units.
            _screensContainer.localPosition = Vector3.Lerp(_screensContainer.localPosition, _lerp_target, transitionSpeed * Time.deltaTime);
            if (Vector3.Distance(_screensContainer.localPosition, _lerp_target) < 0.005f)
            {
                _lerp = false;
            }
        }
    }

    /// <summary>
    /// Jumps at once without easing and ignores indices out of range. The page is found by exact
    /// match against the stored positions.
    /// </summary>
    public void GoToScreen(int screenIndex)
    {
        if (screenIndex < _screens && screenIndex >= 0)
        {
            _lerp_target = _positions[screenIndex];
            _screensContainer.localPosition = _lerp_target;
            _currentScreen = GetPageforPosition(_lerp_target);
        }
    }

    /// <summary>
    /// Linear scan over _positions; the first of equally close positions wins, and an empty list
    /// gives Vector3.zero.
    /// </summary>
    private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
    {
        Vector3 result = Vector3.zero;
        float closestDistance = float.PositiveInfinity;
        foreach (Vector3 position in _positions)
        {
            if (Vector3.Distance(start, position) < closestDistance)
            {
                closestDistance = Vector3.Distance(start, position);
                result = position;
            }
        }
        return result;
    }

    /// <summary>
    /// Also stores the page it finds in _currentScreen.
    /// </summary>
    public int CurrentScreen()
    {
        Vector3 end = FindClosestFrom(_screensContainer.localPosition, _positions);
        return _currentScreen = GetPageforPosition(end);
    }

    /// <summary>
    /// Example: 3 pages, PageStep 500 and _offset 360 give totalWidth 1000, pages anchored at x
    /// 360, 860 and 1360, and content positions x 500, 0 and -500. The y and z come from the
    /// current content position, and totalWidth / 2 is integer division.
    /// </summary>
    private void DistributePages()
    {
        int totalWidth = (_screensContainer.childCount - 1) * PageStep;
        int offset = 0;
        _positions = new List<Vector3>();
        _screensContainer.GetComponent<RectTransform>().offsetMax = new Vector2(totalWidth, 0f);
        _screens = _screensContainer.childCount;
        for (int i = 0; i < _screensContainer.transform.childCount; i++)
        {
            RectTransform page = _screensContainer.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
            offset = _offset + i * PageStep;
            page.sizeDelta = m_panelDimensions;
            page.anchoredPosition = new Vector2(offset, 0f);
            var pos = _screensContainer.localPosition;
            pos.x = totalWidth / 2 - i * PageStep;
            _positions.Add(pos);
        }
    }

    /// <summary>
    /// Needs an exact Vector3 match and gives 0 when none matches.
    /// </summary>
    private int GetPageforPosition(Vector3 pos)
    {
        for (int i = 0; i < _positions.Count; i++)
        {
            if (_positions[i] == pos)
            {
                return i;
            }
        }
        return 0;
    }

    private void OnValidate()
    {
        int childCount = gameObject.GetComponent<ScrollRect>().content.childCount;
        childCount = Mathf.Clamp(childCount, 0, childCount);
    }

    /// <summary>
    /// The page is detached, not destroyed, and returned through ChildRemoved, which stays null if
    /// no child has that index.
    /// </summary>
    public void RemoveChild(int index, out GameObject ChildRemoved)
    {
        ChildRemoved = null;
        if (index < 0 || index > _screensContainer.childCount)
        {
            return;
        }
        _scroll_rect.horizontalNormalizedPosition = 0f;
        int childIndex = 0;
        foreach (Transform item in _screensContainer)
        {
            if (childIndex == index)
            {
                item.SetParent(null);
                ChildRemoved = item.gameObject;
                break;
            }
            childIndex++;
        }
        DistributePages();
        // Keeps the current page in range, for example 5 pages on page 4 with one removed becomes
        // page 3.
        if (_currentScreen > _screens - 1)
        {
            _currentScreen = Mathf.Max(_screens - 1, 0);
        }
        _scroll_rect.horizontalNormalizedPosition = _screens > 1 ? (float)_currentScreen / (_screens - 1) : 0f;
    }

    public void OnValueChanged(Vector2 p_scrollPos)
    {
        // At or below m_threshold speed and not dragging, the nearest page becomes the easing
        // target. Otherwise easing stops and only the current page is tracked.
        if ((Mathf.Abs(_scroll_rect.velocity.x) <= m_threshold) && !_dragging)
        {
            _lerp = true;
            _lerp_target = FindClosestFrom(_screensContainer.localPosition, _positions);
            _currentScreen = GetPageforPosition(_lerp_target);
        }
        else
        {
            _lerp = false;
            Vector3 p = FindClosestFrom(_screensContainer.localPosition, _positions);
            _currentScreen = GetPageforPosition(p);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        _currentScreen = CurrentScreen();
        _lerp = false;
        _dragging = true;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // After release the snap starts on a later OnValueChanged, once the inertia has dropped to
        // m_threshold or below.
        _dragging = false;
        _lerp = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        _lerp = false;
        // A drag update that arrives after OnEndDrag runs the begin-drag steps again.
        if (!_dragging)
        {
            OnBeginDrag(eventData);
            _dragging = true;
        }
    }
}
