/*
 * The rest of UIHelper: the RectTransform anchor and pivot presets and the extensions that apply
 * them (SetAnchor also places the rect at the given offset from its new anchor); AddUIChild under a
 * parent given by its Transform.
 */
using UnityEngine;

public static partial class UIHelper
{
    /// <summary>
    /// Presets read by SetAnchor; the corner, edge and center ones give a point anchor, the Stretch
    /// ones let the rect span its parent along one axis or both.
    /// </summary>
    public enum AnchorPresets
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        /// <summary>
        /// The spelling is used as it stands; SetAnchor maps it to anchor (0.5, 0).
        /// </summary>
        BottonCenter,
        BottomRight,
        /// <summary>
        /// SetAnchor gives this the same anchors as HorStretchBottom, (0, 0) to (1, 0).
        /// </summary>
        BottomStretch,
        VertStretchLeft,
        VertStretchRight,
        VertStretchCenter,
        HorStretchTop,
        HorStretchMiddle,
        HorStretchBottom,
        StretchAll
    }

    /// <summary>
    /// Presets read by SetPivot; each names a corner, an edge midpoint or the center of the rect.
    /// </summary>
    public enum PivotPresets
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
    }

    /// <summary>
    /// Overload for a parent held as a Transform; it only forwards to the GameObject version, which
    /// does the copying.
    /// </summary>
    public static GameObject AddUIChild(GameObject prefab, Transform parent)
    {
        return AddUIChild(prefab, parent.gameObject);
    }

    /// <summary>
    /// The offset is written as anchoredPosition before the anchors change, so it is then measured
    /// from the new anchor: SetAnchor(TopRight, -10, -20) puts the pivot 10 units left of and 20
    /// below the parent's top-right corner.
    /// </summary>
    public static void SetAnchor(this RectTransform source, AnchorPresets allign, int offsetX = 0, int offsetY = 0)
    {
        // The z of the Vector3 is dropped, since anchoredPosition is two-dimensional.
        source.anchoredPosition = new Vector3(offsetX, offsetY, 0);
        Vector2 min;
        Vector2 max;
        // Each case gives anchorMin and anchorMax; a point preset uses the same value for both, a
        // stretch preset differs in the spanned axis, e.g. HorStretchTop runs from (0, 1) to (1,
        // 1).
        switch (allign)
        {
            case AnchorPresets.TopLeft: min = new Vector2(0, 1); max = new Vector2(0, 1); break;
            case AnchorPresets.TopCenter: min = new Vector2(0.5f, 1); max = new Vector2(0.5f, 1); break;
            case AnchorPresets.TopRight: min = new Vector2(1, 1); max = new Vector2(1, 1); break;
            case AnchorPresets.MiddleLeft: min = new Vector2(0, 0.5f); max = new Vector2(0, 0.5f); break;
            case AnchorPresets.MiddleCenter: min = new Vector2(0.5f, 0.5f); max = new Vector2(0.5f, 0.5f); break;
            case AnchorPresets.MiddleRight: min = new Vector2(1, 0.5f); max = new Vector2(1, 0.5f); break;
            case AnchorPresets.BottomLeft: min = new Vector2(0, 0); max = new Vector2(0, 0); break;
            case AnchorPresets.BottonCenter: min = new Vector2(0.5f, 0); max = new Vector2(0.5f, 0); break;
            case AnchorPresets.BottomRight: min = new Vector2(1, 0); max = new Vector2(1, 0); break;
            case AnchorPresets.HorStretchTop: min = new Vector2(0, 1); max = new Vector2(1, 1); break;
            case AnchorPresets.HorStretchMiddle: min = new Vector2(0, 0.5f); max = new Vector2(1, 0.5f); break;
            case AnchorPresets.HorStretchBottom: min = new Vector2(0, 0); max = new Vector2(1, 0); break;
            case AnchorPresets.VertStretchLeft: min = new Vector2(0, 0); max = new Vector2(0, 1); break;
            case AnchorPresets.VertStretchCenter: min = new Vector2(0.5f, 0); max = new Vector2(0.5f, 1); break;
            case AnchorPresets.VertStretchRight: min = new Vector2(1, 0); max = new Vector2(1, 1); break;
            case AnchorPresets.BottomStretch: min = new Vector2(0, 0); max = new Vector2(1, 0); break;
            // StretchAll, and any value with no case, anchor to the whole parent, (0, 0) to (1,
            // 1).
            default: min = new Vector2(0, 0); max = new Vector2(1, 1); break;
        }
        // Only the anchors and the position are written; pivot and sizeDelta keep their values.
        source.anchorMin = min;
        source.anchorMax = max;
    }

    /// <summary>
    /// Writes only pivot; anchors and anchoredPosition are left as they were.
    /// </summary>
    public static void SetPivot(this RectTransform source, PivotPresets preset)
    {
        // The switch has no default, so a value with no case leaves the pivot unchanged.
        switch (preset)
        {
            case PivotPresets.TopLeft: source.pivot = new Vector2(0, 1); break;
            case PivotPresets.TopCenter: source.pivot = new Vector2(0.5f, 1); break;
            case PivotPresets.TopRight: source.pivot = new Vector2(1, 1); break;
            case PivotPresets.MiddleLeft: source.pivot = new Vector2(0, 0.5f); break;
            case PivotPresets.MiddleCenter: source.pivot = new Vector2(0.5f, 0.5f); break;
            case PivotPresets.MiddleRight: source.pivot = new Vector2(1, 0.5f); break;
            case PivotPresets.BottomLeft: source.pivot = new Vector2(0, 0); break;
            case PivotPresets.BottomCenter: source.pivot = new Vector2(0.5f, 0); break;
            case PivotPresets.BottomRight: source.pivot = new Vector2(1, 0); break;
        }
    }
}
