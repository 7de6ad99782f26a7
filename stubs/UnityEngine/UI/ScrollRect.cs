// Stand-in for UnityEngine.UI.ScrollRect (engine not available here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Moves its content inside the viewport: a drag moves it with the pointer, a scroll by the
    // wheel delta, and the normalized positions place it (0 = left/bottom, 1 = right/top).
    // Without a frame-by-frame layout pass there is no inertia or elastic return: content is
    // held inside the view unless the movement type is Unrestricted.
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1f;
        /// <summary>
        /// Unity's ScrollRect listens to its scrollbars from OnEnable and also sets their size;
        /// this stub only writes their value, so moving a scrollbar doesn't move the content.
        /// </summary>
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        public void StopMovement()
        {
            m_Velocity = Vector2.zero;
        }

        // A rectangle's corners in the view's local space: min and max.
        private void GetBounds(RectTransform rt, out Vector2 min, out Vector2 max)
        {
            var corners = new Vector3[4];
            rt.GetWorldCorners(corners);
            RectTransform view = viewRect;
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector2 p = view.InverseTransformPoint(corner);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null || viewRect == null)
                return 0f;
            Vector2 cMin, cMax, vMin, vMax;
            GetBounds(m_Content, out cMin, out cMax);
            GetBounds(viewRect, out vMin, out vMax);
            float contentSize = cMax[axis] - cMin[axis];
            float viewSize = vMax[axis] - vMin[axis];
            if (contentSize <= viewSize)
                return vMin[axis] > cMin[axis] ? 1f : 0f;
            return (vMin[axis] - cMin[axis]) / (contentSize - viewSize);
        }

        // Moves the content so the hidden part before the view is value times the hidden length.
        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null || viewRect == null)
                return;
            Vector2 cMin, cMax, vMin, vMax;
            GetBounds(m_Content, out cMin, out cMax);
            GetBounds(viewRect, out vMin, out vMax);
            float hiddenLength = (cMax[axis] - cMin[axis]) - (vMax[axis] - vMin[axis]);
            float contentMin = vMin[axis] - value * hiddenLength;
            float offset = contentMin - cMin[axis];
            if (Mathf.Abs(offset) <= 0.01f)
                return;
            Vector2 position = m_Content.anchoredPosition;
            position[axis] += offset;
            m_Velocity[axis] = 0f;
            // Unity writes the content's localPosition directly here, even on an axis whose
            // scrolling is switched off, and raises onValueChanged later; this stub goes through
            // SetContentAnchoredPosition, so such an axis stays put and the event fires at once.
            SetContentAnchoredPosition(position);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal)
                position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical)
                position.y = m_Content.anchoredPosition.y;
            if (position == m_Content.anchoredPosition)
                return;
            m_Content.anchoredPosition = position;
            // Unity updates the scrollbars and raises onValueChanged in LateUpdate, once per frame
            // after a change; this stub does both inside every call that moves the content.
            UpdateScrollbars();
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        private void UpdateScrollbars()
        {
            if (m_HorizontalScrollbar != null)
                m_HorizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
            if (m_VerticalScrollbar != null)
                m_VerticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
        }

        // The move that keeps the content covering the view after moving by delta (zero when
        // the movement type is Unrestricted).
        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted || m_Content == null)
                return offset;
            Vector2 cMin, cMax, vMin, vMax;
            GetBounds(m_Content, out cMin, out cMax);
            GetBounds(viewRect, out vMin, out vMax);
            for (int axis = 0; axis < 2; axis++)
            {
                float min = cMin[axis] + delta[axis];
                float max = cMax[axis] + delta[axis];
                float viewSize = vMax[axis] - vMin[axis];
                if (max - min < viewSize)
                {
                    // Content smaller than the view keeps to the view's start edge (left or top).
                    float target = axis == 0 ? vMin[axis] - min : vMax[axis] - max;
                    // Unity instead widens small content's bounds to the view around the content's
                    // pivot, so there its placement follows the pivot; here it always meets the
                    // left or top edge.
                    offset[axis] = target;
                }
                else if (min > vMin[axis])
                    offset[axis] = vMin[axis] - min;
                else if (max < vMax[axis])
                    offset[axis] = vMax[axis] - max;
            }
            return offset;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor))
                return;
            Vector2 position = m_ContentStartPosition + (localCursor - m_PointerStartLocalCursor);
            position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        // The wheel's y is down-positive while the UI's is up-positive.
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null)
                return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1f;
            if (m_Vertical && !m_Horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                    delta.y = delta.x;
                delta.x = 0f;
            }
            if (m_Horizontal && !m_Vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
                    delta.x = delta.y;
                delta.y = 0f;
            }
            Vector2 position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
            position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }
    }
}
