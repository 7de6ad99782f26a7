// Stand-in for UnityEngine.UI.GraphicRaycaster (engine not available here).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Finds the raycast-target graphics of its canvas whose rectangles hold the pointer: active,
    // enabled, not under a CanvasGroup that stops raycasts, inside any masks above them. The
    // front-most (last drawn, i.e. later in the hierarchy) come first.
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

        /// <summary>
        /// Neither setting is read by Raycast in this stub. Unity's raycaster skips graphics that
        /// face away from the camera when ignoreReversedGraphics is set, and it lets 2D or 3D
        /// colliders in front of the canvas block hits according to blockingObjects.
        /// </summary>
        public bool ignoreReversedGraphics = true;
        public BlockingObjects blockingObjects = BlockingObjects.None;

        private Canvas canvas
        {
            get { return GetComponent<Canvas>(); }
        }

        public override int sortOrderPriority
        {
            get
            {
                Canvas c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
            }
        }

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                return c != null ? c.eventCameraOrNull : null;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null || !c.enabled)
                return;
            Camera cam = eventCamera;
            var hits = new List<RaycastResult>();
            int depth = 0;
            Collect(transform, eventData.position, cam, c.sortingOrder, ref depth, hits);
            hits.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (RaycastResult hit in hits)
            {
                RaycastResult r = hit;
                r.index = resultAppendList.Count;
                resultAppendList.Add(r);
            }
        }

        // Depth-first in drawing order; a nested canvas with its own raycaster is left to it.
        private void Collect(Transform t, Vector2 position, Camera cam, int sortingOrder, ref int depth, List<RaycastResult> hits)
        {
            if (!t.gameObject.activeInHierarchy)
                return;
            if (t != transform)
            {
                GraphicRaycaster own = t.GetComponent<GraphicRaycaster>();
                if (own != null && own.enabled)
                    return;
            }
            foreach (Graphic g in t.GetComponents<Graphic>())
            {
                // Depth here counts the graphics met in this hierarchy walk. Unity uses the depth
                // that the canvas renderer assigns instead.
                depth++;
                if (!g.raycastTarget || !g.IsActive())
                    continue;
                RectTransform rt = g.rectTransform;
                if (rt == null || !RectTransformUtility.RectangleContainsScreenPoint(rt, position, cam))
                    continue;
                if (!g.Raycast(position, cam))
                    continue;
                float distance = 0f;
                if (cam != null)
                    distance = Vector3.Dot(cam.transform.forward, t.position - cam.transform.position);
                hits.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = this,
                    distance = distance,
                    screenPosition = position,
                    depth = depth,
                    sortingOrder = sortingOrder,
                    worldPosition = t.position
                });
            }
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), position, cam, sortingOrder, ref depth, hits);
        }
    }
}
