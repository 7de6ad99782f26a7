/*
 * Base behaviour for a draggable car part. While dragging it takes size m_Size, stops blocking
 * raycasts and shows its hint objects. On release it returns to scale 1 and hides hints that are
 * still empty. Start records the starting size and rotation, finds ScienceCanvas and subscribes
 * Restart to the manager's OnRestartAll, so a reset puts the part back under m_PreviousParent.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpecialSienceUIDrop : CUIDrag, IEndDragHandler, IBeginDragHandler
{
    [HideInInspector]
    public GameObject m_canvas;
    //返回到上一个的位置
    Vector3 m_StartPos;
    RectTransform rt;
    /// <summary>
    /// 拖动时的大小
    /// </summary>
    public Vector2 m_Size;
    /// <summary>
    /// 需要回位的数组
    /// </summary>
    public GameObject[] m_cGameObject;
    /// <summary>
    /// 是否关闭射线检测
    /// </summary>
    [HideInInspector]
    public bool isCloseCG;
    [HideInInspector]
    public CanvasGroup canvasGroup;
    [HideInInspector]
    public Text m_TextContext;
    public GameObject m_PreviousParent;
    public Vector2 m_StartSize;
    public Vector3 m_StartRotation;
    /// <summary>
    /// Start and Restart set this to true; a subclass clears it on the first drag so that only one
    /// pick-up is counted.
    /// </summary>
    public bool isFirstPoint = false;

    
    // Start is called before the first frame update
    void Start()
    {
        isFirstPoint = true;
        m_StartRotation = transform.localRotation.eulerAngles;
        m_StartSize = transform.GetComponent<RectTransform>().sizeDelta;
        m_StartPos = transform.localPosition;
        rt = gameObject.GetComponent<RectTransform>();
        canvasGroup = gameObject.GetComponent<CanvasGroup>();
        m_canvas = GameObject.Find("ScienceCanvas").gameObject;
        for (int i = 0; i < m_cGameObject.Length; i++)
        {
            m_cGameObject[i].SetActive(false);
        }
        Debug.LogError(transform.localPosition);
        SpecialSienceCarManager.instance.OnRestartAll += Restart;
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        transform.localScale = Vector3.one;
        for(int i = 0; i < m_cGameObject.Length; i++)
        {
            // A hint object that has gained a child stays visible; empty ones are hidden.
            if (m_cGameObject[i].transform.childCount == 0)
            {
                m_cGameObject[i].SetActive(false);
            }
        }
        // While isCloseCG is set, the part keeps ignoring raycasts after release; Restart clears
        // it.
        if (isCloseCG)
        {
            canvasGroup.blocksRaycasts = false;
        }
        else
        {
            canvasGroup.blocksRaycasts = true;
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // With raycast blocking off, pointer raycasts reach the UI beneath the dragged part.
        canvasGroup.blocksRaycasts = false;
        SetSize();
        //碰撞提示显示控制
        for (int i = 0; i < m_cGameObject.Length; i++)
        {
            m_cGameObject[i].SetActive(true);
        }
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
    }
    #region 视距的大小
    public void SetSize()
    {
        rt.sizeDelta = m_Size;
    }

    #endregion

    #region 还原
    /// <summary>
    /// 重置最外层所有组件归为原位
    /// </summary>
    public void Restart()
    {
        isFirstPoint = true;
        // Local position zero is applied after reparenting, so the part sits at m_PreviousParent's
        // origin.
        transform.SetParent(m_PreviousParent.transform);
        transform.localPosition = Vector3.zero;
        isCloseCG = false;
        canvasGroup.blocksRaycasts = true;
        rt.sizeDelta = m_StartSize;
        transform.localEulerAngles = m_StartRotation;
        transform.localScale = Vector3.one;
    }
    #endregion

    #region 获取屏幕坐标下的数据
    /// <summary>
    /// 获取ui下的坐标系数据
    /// </summary>
    public GameObject GetOverUI(GameObject canvas)
    {
        //创建一下点击事件,只是单纯的存储数据的类 在UnityEngine.EventSystems下
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        //把鼠标所在点的坐标传入
        eventData.position = Input.mousePosition;

        // The canvas must carry a GraphicRaycaster, and the ray uses Input.mousePosition rather
        // than a drag event's position.
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();
        //定义一个列表;接受射线碰撞到的物体
        List<RaycastResult> results = new List<RaycastResult>();
        //向Panel 发射射线，并把碰撞结果保存在result中
        gr.Raycast(eventData, results);
        // Returns the first entry of the results list, or null when nothing is hit.
        if (results.Count != 0)
        {
            //碰到了物体,返回我们碰撞的物体
            return results[0].gameObject;
        }
        //否则 没有碰撞到物体
        return null;
    }
    #endregion
}
