// Stand-in for UnityEngine.EventSystems.EventSystem (engine not available here).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        // The first enabled EventSystem.
        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
        }

        [System.NonSerialized] private GameObject m_CurrentSelected;
        [System.NonSerialized] private bool m_SelectionGuard;

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        public bool alreadySelecting
        {
            get { return m_SelectionGuard; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        // Sends deselect to the old selection and select to the new one.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        // All enabled raycasters' hits, front first: higher sort order, then nearer depth, then distance.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            RaycastAllModules(eventData, raycastResults);
        }

        internal static void RaycastAllModules(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster module in BaseRaycaster.all.ToArray())
            {
                if (module != null && module.IsActive())
                    module.Raycast(eventData, raycastResults);
            }
            raycastResults.Sort(CompareResults);
        }

        private static int CompareResults(RaycastResult a, RaycastResult b)
        {
            // Unlike Unity, results from different raycasters are not first ordered by their event
            // cameras' depth or by renderOrderPriority, and results are not ordered by sorting
            // layer before sortingOrder.
            if (a.module != b.module && a.module != null && b.module != null)
            {
                if (a.module.sortOrderPriority != b.module.sortOrderPriority)
                    return b.module.sortOrderPriority.CompareTo(a.module.sortOrderPriority);
            }
            if (a.sortingOrder != b.sortingOrder)
                return b.sortingOrder.CompareTo(a.sortingOrder);
            if (a.depth != b.depth && a.module != null && a.module == b.module)
                return b.depth.CompareTo(a.depth);
            if (a.distance != b.distance)
                return a.distance.CompareTo(b.distance);
            return a.index.CompareTo(b.index);
        }

        // Whether the pointer (the mouse, or the touch with that finger id) is over an object that
        // receives raycasts, found by raycasting at the pointer's current position.
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            // Unity asks the current input module instead, which answers from the pointer data of
            // its last processed event and gives false when there is no input module; here a fresh
            // raycast at the current position decides.
            Vector2 position = Input.mousePosition;
            if (pointerId >= 0)
            {
                bool found = false;
                for (int i = 0; i < Input.touchCount && !found; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.fingerId == pointerId)
                    {
                        position = touch.position;
                        found = true;
                    }
                }
                if (!found)
                    return false;
            }
            var eventData = new PointerEventData(this) { position = position, pointerId = pointerId };
            var results = new List<RaycastResult>();
            RaycastAll(eventData, results);
            return results.Count > 0;
        }
    }
}
