using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A button that also answers scroll events. The Kinect input module scrolls whatever an open hand
/// hovers over, so the carousel turns while the hand rests on its rotate buttons.
/// </summary>
public class ScrollButton : Button, IScrollHandler
{
    /// <summary>
    /// Raised on each scroll; ScrollDelta holds the delta of the scroll being reported.
    /// </summary>
    [Serializable]
    public class ScrollEvent : UnityEvent
    {
        /// <summary>
        /// Delta of the latest scroll.
        /// </summary>
        public Vector2 ScrollDelta;
    }

    [SerializeField]
    private ScrollEvent m_OnScroll = new ScrollEvent();

    /// <summary>
    /// Scroll event of the button.
    /// </summary>
    public ScrollEvent onScroll
    {
        get
        {
            return m_OnScroll;
        }
        set
        {
            m_OnScroll = value;
        }
    }

    /// <summary>
    /// Reports the scroll unless the button is inactive or not interactable, as a click would be.
    /// </summary>
    public void OnScroll(PointerEventData eventData)
    {
        if (!IsActive() || !IsInteractable())
        {
            return;
        }

        m_OnScroll.ScrollDelta = eventData.scrollDelta;
        m_OnScroll.Invoke();
    }
}
