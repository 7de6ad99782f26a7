/*
 * Draws one label's leader line and places its text at the line's end, inside the clone that
 * FeatureLable makes. A caller clears the points, sets the thickness and a corner pivot with
 * SetPovit, adds points, then calls Rebuild. Rebuild applies the color, forces a layout pass and
 * marks the line graphic for redraw. The Runtime cache adds a LineGraphic to lineGo on first
 * access, so every public method needs lineGo assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using Util;

public class FeatureTample : MonoBehaviour
{
    [SerializeField] Vector2 contentOffset = Vector2.zero;
    [SerializeField] RectTransform textGo_1;
    [SerializeField] RectTransform textGo_2;
    [SerializeField] RectTransform lineGo;
    [SerializeField] RectTransform rectConten;
    [SerializeField] Color color;
    [SerializeField] float padding = 4;
    private Runtime _runtime;
    /// <summary>
    /// Lazy, so the LineGraphic is created once, on the first API call. raycastTarget is turned off
    /// so the line does not receive pointer raycasts.
    /// </summary>
    private Runtime runtime
    {
        get
        {
            if (_runtime == null)
            {
                _runtime = new Runtime();
                _runtime.root = GetComponent<RectTransform>();
                _runtime.text_1 = textGo_1;
                _runtime.text_2 = textGo_2;
                _runtime.lineRT = lineGo;
                _runtime.line = lineGo.gameObject.AddComponent<LineGraphic>();
                _runtime.line.raycastTarget = false;
            }
            return _runtime;
        }
    }
    private class Runtime
    {
        public RectTransform root;
        public RectTransform text_1;
        public RectTransform text_2;
        public LineGraphic line;
        public RectTransform lineRT { get; internal set; }
    }
    //---------------------api----------------------
    //设置标识文字
    public void SetText(string str)
    {
        // Both text objects get the same string, and each must carry a Text component.
        runtime.text_1.GetComponent<Text>().text = str;
        runtime.text_2.GetComponent<Text>().text = str;
    }
    //设置标识文字样式
    public void SetPovit(float x, float y)
    {
        // Handles only the four corner pivots (1,0), (0,0), (1,1) and (0,1); any other pair
        // changes nothing. Each branch pins the root to its parent's bottom-left with zero size,
        // anchors the line and text_1 at the chosen corner, and shifts text_1's pivot by
        // contentOffset, mirrored per corner.
        float minX = 0;
        float maxX = 0;
        float minY = 0;
        float maxY = 0;
        float padding = this.padding;
        if (x == 1 && y == 0)
        {
            var povit = new Vector2(x, y);
            runtime.root.anchorMax = new Vector2(0, 0);
            runtime.root.anchorMin = new Vector2(0, 0);
            runtime.root.pivot = Vector2.zero;
            runtime.root.sizeDelta = Vector2.zero;
            //line的锚点
            runtime.lineRT.anchorMax = povit;
            runtime.lineRT.anchorMin = povit;
            runtime.lineRT.pivot = povit;
            runtime.text_1.anchorMax = povit;
            runtime.text_1.anchorMin = povit;
            // contentOffset moves the pivot past the corner; (0.2, 0.1) gives a pivot of (1.2,
            // -0.1) here.
            runtime.text_1.pivot = new Vector2(1 + contentOffset.x, 0 - contentOffset.y);
            //内容的锚点
            rectConten.pivot = povit;
            //内容的位置
            var pathx = runtime.text_1.pivot.x;
            // The pivot is clamped to the range 0 to 1 before the padding is sized, so (1.2, -0.1)
            // becomes (1, 0).
            if (pathx <0)
            {
                pathx = 0;
            }
            if(pathx > 1)
            {
                pathx = 1;
            }

            var pathy = runtime.text_1.pivot.y;
            if (pathy < 0)
            {
                pathy = 0;
            }
            if (pathy > 1)
            {
                pathy = 1;
            }
            // Padding is split by the clamped pivot p: offsetMin is -p times padding, and
            // offsetMax is padding minus that amount. With padding 4 and p = (1, 0), offsetMin is
            // (-4, 0) and offsetMax is (0, 4); with p = 0.5, the 4 units split into -2 and 2.
            minX = pathx * -padding;
            maxX = padding - (Mathf.Abs(minX));

            minY = pathy * -padding;
            maxY = padding - (Mathf.Abs(minY));

            rectConten.offsetMin = new Vector2(minX, minY);
            rectConten.offsetMax = new Vector2(maxX, maxY);
        }
        else if (x == 0 && y == 0)
        {
            var povit = new Vector2(x, y);
            runtime.root.anchorMax = new Vector2(0, 0);
            runtime.root.anchorMin = new Vector2(0, 0);
            runtime.root.pivot = Vector2.zero;
            runtime.root.sizeDelta = Vector2.zero;
            //line的锚点
            runtime.lineRT.anchorMax = povit;
            runtime.lineRT.anchorMin = povit;
            runtime.lineRT.pivot = povit;
            runtime.text_1.anchorMax = povit;
            runtime.text_1.anchorMin = povit;
            // For this corner the x offset is subtracted, mirroring the branch with pivot (1,0).
            runtime.text_1.pivot = new Vector2(0 - contentOffset.x, 0 - contentOffset.y);
            //内容的锚点
            rectConten.pivot = povit;
            //内容的位置
            var pathx = runtime.text_1.pivot.x;
            if (pathx < 0)
            {
                pathx = 0;
            }
            if (pathx > 1)
            {
                pathx = 1;
            }

            var pathy = runtime.text_1.pivot.y;
            if (pathy < 0)
            {
                pathy = 0;
            }
            if (pathy > 1)
            {
                pathy = 1;
            }
            minX = pathx * -padding;
            maxX = padding - (Mathf.Abs(minX));

            minY = pathy * -padding;
            maxY = padding - (Mathf.Abs(minY));

            rectConten.offsetMin = new Vector2(minX, minY);
            rectConten.offsetMax = new Vector2(maxX, maxY);
        }
        else if (x == 1 && y == 1)
        {
            var povit = new Vector2(x, y);
            runtime.root.anchorMax = new Vector2(0, 0);
            runtime.root.anchorMin = new Vector2(0, 0);
            runtime.root.pivot = Vector2.zero;
            runtime.root.sizeDelta = Vector2.zero;
            //line的锚点
            runtime.lineRT.anchorMax = povit;
            runtime.lineRT.anchorMin = povit;
            runtime.lineRT.pivot = povit;
            runtime.text_1.anchorMax = povit;
            runtime.text_1.anchorMin = povit;
            // The top-pivot corners add contentOffset.y instead of subtracting it, mirroring the
            // vertical shift.
            runtime.text_1.pivot = new Vector2(1 + contentOffset.x, 1+contentOffset.y);
            //内容的锚点
            rectConten.pivot = povit;
            //内容的位置
            var pathx = runtime.text_1.pivot.x;
            if (pathx < 0)
            {
                pathx = 0;
            }
            if (pathx > 1)
            {
                pathx = 1;
            }

            var pathy = runtime.text_1.pivot.y;
            if (pathy < 0)
            {
                pathy = 0;
            }
            if (pathy > 1)
            {
                pathy = 1;
            }
            minX = pathx * -padding;
            maxX = padding - (Mathf.Abs(minX));

            minY = pathy * -padding;
            maxY = padding - (Mathf.Abs(minY));

            rectConten.offsetMin = new Vector2(minX, minY);
            rectConten.offsetMax = new Vector2(maxX, maxY);
        }
        else if (x == 0 && y == 1)
        {
            var povit = new Vector2(x, y);
            runtime.root.anchorMax = new Vector2(0, 0);
            runtime.root.anchorMin = new Vector2(0, 0);
            runtime.root.pivot = Vector2.zero;
            runtime.root.sizeDelta = Vector2.zero;
            //line的锚点
            runtime.lineRT.anchorMax = povit;
            runtime.lineRT.anchorMin = povit;
            runtime.lineRT.pivot = povit;
            runtime.text_1.anchorMax = povit;
            runtime.text_1.anchorMin = povit;
            runtime.text_1.pivot = new Vector2(0 - contentOffset.x, 1 + contentOffset.y);
            //内容的锚点
            rectConten.pivot = povit;
            //内容的位置
            var pathx = runtime.text_1.pivot.x;
            if (pathx < 0)
            {
                pathx = 0;
            }
            if (pathx > 1)
            {
                pathx = 1;
            }

            var pathy = runtime.text_1.pivot.y;
            if (pathy < 0)
            {
                pathy = 0;
            }
            if (pathy > 1)
            {
                pathy = 1;
            }
            minX = pathx *  -padding;
            maxX = padding - (Mathf.Abs(minX));

            minY = pathy * -padding;
            maxY = padding - (Mathf.Abs(minY));

            rectConten.offsetMin = new Vector2(minX, minY);
            rectConten.offsetMax = new Vector2(maxX, maxY);
        }
    }
    //清除线路数据
    public void Clean()
    {
        // Drops all points; otherwise AddLinePoint would extend the previous frame's line.
        runtime.line.Positions.Clear();
    }
    //添加线路节点
    public void AddLinePoint(Vector2 pos)
    {
        // The text follows each added point, so it ends at the last one; with no points it stays
        // where it was.
        runtime.line.Positions.Add(pos);
        runtime.text_1.anchoredPosition = pos;
    }
    //设置线的颜色
    public void SetLineColor(Color color)
    {
        // Only stored here; the line picks it up at the next Rebuild.
        this.color = color;
    }
    //设置线的粗细
    public void SetLineThickness(float thickness)
    {
        runtime.line.Thickness = thickness;
    }
    /// <summary>
    /// The color is set before SetAllDirty so the redrawn line uses it. The immediate layout
    /// rebuild updates root and its children in the same frame.
    /// </summary>
    public void Rebuild()
    {
        runtime.line.color = color;
        LayoutRebuilder.ForceRebuildLayoutImmediate(runtime.root);
        runtime.line.SetAllDirty();
    }
}
