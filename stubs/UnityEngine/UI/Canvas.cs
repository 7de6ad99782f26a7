// Stand-in for UnityEngine's Canvas, CanvasGroup, CanvasRenderer and RenderMode (engine not available here).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    // Settings only: nothing is drawn.
    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public float scaleFactor = 1f;
        public Camera worldCamera;
        public int sortingOrder;
        public bool overrideSorting;
        public float planeDistance = 100f;

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                Transform t = transform.parent;
                while (t != null)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null)
                        root = c;
                    t = t.parent;
                }
                return root;
            }
        }

        // The camera that screen points of this canvas go through; null means screen pixels.
        internal Camera eventCameraOrNull
        {
            get
            {
                Canvas root = rootCanvas;
                if (root.renderMode == RenderMode.ScreenSpaceOverlay)
                    return null;
                if (root.renderMode == RenderMode.ScreenSpaceCamera)
                    return root.worldCamera;
                return root.worldCamera != null ? root.worldCamera : Camera.main;
            }
        }
    }

    // Alpha, interactable and blocksRaycasts for the objects below it: the raycaster skips objects
    // under a group that doesn't block raycasts, and Selectables under a group that isn't
    // interactable are not interactable.
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        // Walks the groups from the object up (stopping after one that ignores its parents) and
        // says whether every enabled one passes the test.
        internal static bool AllGroupsAllow(GameObject go, System.Func<CanvasGroup, bool> test)
        {
            Transform t = go != null ? go.transform : null;
            while (t != null)
            {
                bool stop = false;
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                        continue;
                    if (!test(g))
                        return false;
                    if (g.ignoreParentGroups)
                        stop = true;
                }
                if (stop)
                    break;
                t = t.parent;
            }
            return true;
        }
    }

    // Holds the colour and alpha a Graphic is drawn with (nothing is drawn).
    public class CanvasRenderer : Component
    {
        private Color m_Color = Color.white;
        private float m_Alpha = 1f;

        public bool cull;

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public float GetAlpha() { return m_Alpha; }
        public void Clear() { }
    }
}
