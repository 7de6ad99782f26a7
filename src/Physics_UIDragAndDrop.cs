/*
 * Drags a UI element with the pointer and keeps it on screen. Start records its home position and
 * bounds that keep its center at least half its size from each edge, and Update clamps it to them
 * every frame. OnBeginDrag stores the pointer offset and disables CameraControl on "CameraModel",
 * and OnDrag follows the pointer with that offset. OnEndDrag checks whether the element is within
 * 100 pixels of endX/endY, which Physics_SelectedLocation sets. If so the element is deactivated,
 * and in both cases it returns home and camera control is re-enabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Physics_UIDragAndDrop : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //局部尺寸
    private Vector3 offset;
    private RectTransform rt;
    /// <summary>
    /// Home position from Start; the element is put back here after every drag.
    /// </summary>
    public Vector3 pos;

    //屏幕尺寸
    private float minWidth = 0;
    /// <summary>
    /// For example, a 200-pixel-wide element on a 1920-pixel screen keeps its x between 100 and
    /// 1820.
    /// </summary>
    private float maxWidth = 0;
    private float minHeight = 0;
    private float maxHeight = 0;
    private float rangeX;
    private float rangeY;
    public static bool isDragTrue = true;
    /// <summary>
    /// Screen coordinates of the current drop target, written by Physics_SelectedLocation on hover.
    /// </summary>
    public float endX;
    public float endY;

    private static Physics_UIDragAndDrop d_This;
    public static Physics_UIDragAndDrop Instance()
    {
        if (d_This == null)
        {
            d_This = new Physics_UIDragAndDrop();
        }
        return d_This;
    }

    private void Update()
    {
        DragRangeLimit();
    }

    // Start is called before the first frame update
    void Start()
    {
        //获取当前物体
        rt = GetComponent<RectTransform>();
        pos = rt.position;
        //x的最小值（左）
        minWidth = rt.rect.width / 2;
        //x的最大值（右）
        maxWidth = Screen.width - rt.rect.width / 2;
        //y的最小值（下）
        minHeight = rt.rect.height / 2;
        //y的最大值（上）
        maxHeight = Screen.height - rt.rect.height / 2;
    }

    /// <summary>
    /// 拖拽范围限制
    /// </summary>
    private void DragRangeLimit()
    {
        //限制物体在可以拖拽范围
        rangeX = Mathf.Clamp(rt.position.x, minWidth, maxWidth);
        rangeY = Mathf.Clamp(rt.position.y, minHeight, maxHeight);
        //直接获取屏幕坐标，不需要转换
        rt.position = new Vector3(rangeX, rangeY, 0);
    }


    //开始拖拽
    public void OnBeginDrag(PointerEventData eventData)
    {
        //UI转UI
        //将UI屏幕坐标转世界坐标
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, null, out Vector3 _screenPoint))
        {
            //偏移量
            offset = rt.position - _screenPoint;
        }
        //关闭相机视角移动
        GameObject.Find("CameraModel").transform.GetComponent<CameraControl>().enabled = false;
    }

    //拖拽中
    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    //结束拖拽
    public void OnEndDrag(PointerEventData eventData)
    {
        // Accepts positions inside a 200 × 200 box around the target; for example, a target at
        // (500, 300) accepts x in (400, 600) and y in (200, 400).
        if (rt.position.x > endX - 100 &&
            rt.position.x < endX + 100 &&
            rt.position.y > endY - 100 &&
            rt.position.y < endY + 100)
        {
            // Deactivating the image is the signal Physics_SelectedLocation checks to advance the
            // step.
            rt.gameObject.SetActive(false);
            rt.position = pos;
            Debug.Log(true);
        }
        else
        {
            rt.position = pos;
        }

        
        
        if(rt.gameObject.active)
        {
                rt.position = pos;
        }
        //打开相机视角移动
        GameObject.Find("CameraModel").transform.GetComponent<CameraControl>().enabled = true;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        //UI转UI
        //将UI屏幕坐标转世界坐标
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, null, out Vector3 _screenPoint))
        {
            // Adding the offset keeps the grabbed point under the pointer instead of snapping the
            // element's center to it. If the conversion fails, this event leaves the position
            // unchanged.
            rt.position = offset + _screenPoint;
        }
    }
}
