// Stand-in for UnityEngine.UI's Graphic and MaskableGraphic (engine not available here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // A UI element with a colour that can receive raycasts; nothing is drawn.
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public virtual bool raycastTarget
        {
            get { return m_RaycastTarget; }
            set { m_RaycastTarget = value; }
        }

        static Material s_DefaultMaterial;

        // The UI's shared material, used while none is set.
        public virtual Material defaultMaterial
        {
            get { return s_DefaultMaterial ?? (s_DefaultMaterial = new Material(Shader.Find("UI/Default"))); }
        }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        // The nearest enabled Canvas at or above this object.
        public Canvas canvas
        {
            get
            {
                Transform t = transform;
                while (t != null)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled)
                        return c;
                    t = t.parent;
                }
                return null;
            }
        }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public virtual void SetNativeSize() { }

        // The fades finish at once (nothing is drawn in between).
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CanvasRenderer r = canvasRenderer;
            if (!useAlpha)
                targetColor.a = r.GetColor().a;
            r.SetColor(targetColor);
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            canvasRenderer.SetAlpha(alpha);
        }

        // Whether a raycast at the screen point reaches this graphic: no group above it stops
        // raycasts and the point is inside every Mask and RectMask2D above it.
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!IsActive())
                return false;
            if (!CanvasGroup.AllGroupsAllow(gameObject, g => g.blocksRaycasts))
                return false;
            Transform t = transform;
            while (t != null)
            {
                foreach (UIBehaviour clip in t.GetComponents<UIBehaviour>())
                {
                    if (!(clip is Mask) && !(clip is RectMask2D))
                        continue;
                    if (!clip.IsActive())
                        continue;
                    RectTransform rt = clip.transform as RectTransform;
                    if (rt != null && !RectTransformUtility.RectangleContainsScreenPoint(rt, sp, eventCamera))
                        return false;
                }
                t = t.parent;
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
        [SerializeField] private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }
    }
}
