/*
 * Implements draggable picture items in a scroll list, matched against UI slots. At drag start the
 * pointer delta decides between dragging the item (mostly horizontal) and scrolling the list
 * (forwarded to the ScrollRect). An item drag broadcasts event 6003 with imageId so the matching
 * slot shows itself. The slot's OnDrop writes targetId, and OnEndDrag compares it with imageId. A
 * match fires the configured experiment event and hides the item. A miss broadcasts -1 and returns
 * the item to its list index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 图片拖拽对象信息
/// </summary>
public class DropImageInfo
{
    /// <summary>
    /// Holds the data needed to set up one item. objectId must parse as an integer in InitUIDrop.
    /// </summary>
    public string eventId;
    public string imgUrl;
    public string objectId;
    public int imgid;
    public DropImageInfo(string _eventId,string _imgUrl,string _objectId)
    {
        this.eventId = _eventId;
        this.imgUrl = _imgUrl;
        this.objectId = _objectId;
    }
}
/// <summary>
/// 套扣游戏的拖拽
/// </summary>
public class UIDropAndScience : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IOcInterface
{
    public int imageId;//拖拽图片的ID
    private string imgUrl;//图片的URL
    private Image imgSprite;//图片显示对象
    private RectTransform rectTrans;
    private CanvasGroup canGrop;
    private ContentSizeFitter contentSizeFitter; //布局组件
    private Vector3 pos;//回弹的位置
    [HideInInspector]
    public int targetId = -1; //目标id  对象的id
    private int cameraType;
    private bool _isDragItem;
    /// <summary>
    /// The list index the item returns to after every item drag.
    /// </summary>
    public int m_ImgSort;
    private Transform _parent;
    private ScrollRect _scrollRect;
    private Transform m_Content;
    private GameObject m_BackGround;
    // Use this for initialization
    void Start()
    {
        // Expects child 0 to be the background and child 1 to be the picture.
        imgSprite = transform.GetChild(1).GetComponent<Image>(); 
        m_BackGround = transform.GetChild(0).gameObject;
        rectTrans = GetComponent<RectTransform>();
        canGrop = GetComponent<CanvasGroup>();
        contentSizeFitter = GetComponentInParent<ContentSizeFitter>();
        pos = rectTrans.localPosition;
        // Needs a scene object named "ScienceDrop" with a "Scroll View" child whose content sits
        // two levels below it.
        _parent = GameObject.Find("ScienceDrop").transform;
        _scrollRect = _parent.transform.Find("Scroll View").GetComponent<ScrollRect>();
        m_Content = _scrollRect.transform.GetChild(0).GetChild(0).transform;
        _scrollRect.verticalNormalizedPosition = 1;
    }

    IEnumerator OnUpdateScroll(float a)
    {
        // Waits for the end of the frame so the list layout is rebuilt before the scroll position
        // is set.
        yield return new WaitForEndOfFrame();
        if (_scrollRect != null)
        {
            _scrollRect.verticalNormalizedPosition = a;
        }
    }
    /// <summary>
    /// 拖动图片的初始化  
    /// </summary>
    /// <param name="dropImageInfo">拖拽对象信息</param>
    public void InitUIDrop(DropImageInfo dropImageInfo)
    {
        // int.Parse throws if objectId is not numeric.
        imageId = int.Parse(dropImageInfo.objectId);//拖拽图片的ID
        imgUrl = dropImageInfo.imgUrl;//图片的URL
        // An empty URL leaves the existing sprite unchanged.
        if(imgUrl=="")
        {
            return;
        }
        Singleton<NetworkMgr>.GetInst().GetSprite(imgUrl, delegate (bool isSuccess, string msg, Sprite sprite)
        {
            imgSprite.sprite = sprite;//得到图片
        });
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Saves the camera action type and zeroes it while pressed, so the press does not move the
        // scene camera. Pointer up restores it.
        cameraType = CKnowledgeManager.instance.ckCameraActionType;
        CKnowledgeManager.instance.ckCameraActionType = 0;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        CKnowledgeManager.instance.ckCameraActionType = cameraType;
    }

    /// <summary>
    /// 拖动开始
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        Vector2 value = Vector2.zero;
        // Reads touch 0 when a touch is active; otherwise uses the pointer's own delta.
        value = Input.touchCount > 0 ? Input.GetTouch(0).deltaPosition : eventData.delta;
        // For example, a delta of (5,2) drags the item, while (1,8) or a tie scrolls the list.
        if (Mathf.Abs(value.x) > Mathf.Abs(value.y))
        {
            _isDragItem = true;
            Singleton<EventMgr>.GetInst().EventTrigger<int>(6003, imageId);
            // Raycasts are turned off so the slot under the pointer, not this item, receives
            // OnDrop. Moving the item under ScienceDrop as last sibling draws it above the list.
            canGrop.blocksRaycasts = false;
            transform.SetParent(_parent);
            transform.SetAsLastSibling();
        }
        else
        {
            _isDragItem = false;
            if (_scrollRect != null)
            {
                _scrollRect.OnBeginDrag(eventData);
            }
        }
    }
    /// <summary>
    /// 拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        // The camera action type is zeroed again on every drag event.
        CKnowledgeManager.instance.ckCameraActionType = 0;
        if (_isDragItem)
        {
            gameObject.GetComponent<Image>().enabled = false;
            m_BackGround.SetActive(false);
            Vector3 _globalMousePos;
            RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTrans, eventData.position, eventData.pressEventCamera, out _globalMousePos);
            rectTrans.position = _globalMousePos;
            // The fitter is re-enabled when the drag ends.
            this.contentSizeFitter.enabled = false;
        }
        else
        {
            if (_scrollRect != null)
            {
                _scrollRect.OnDrag(eventData);
            }
        }
    }
    /// <summary>
    /// 拖动结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        CKnowledgeManager.instance.ckCameraActionType = cameraType;
        if (!_isDragItem)
        {
            if (_scrollRect != null)
            {
                _scrollRect.OnEndDrag(eventData);
            }
        }
        else
        {
            gameObject.GetComponent<Image>().enabled = true;
            m_BackGround.SetActive(true);
            CKnowledgeManager.instance.ckCameraActionType = cameraType;
            int uiEventId = -1;
            contentSizeFitter.enabled = true;
            canGrop.blocksRaycasts = true;
            // Puts the item back in the list at m_ImgSort, whether the drop matched or not.
            rectTrans.SetParent(m_Content);
            rectTrans.SetSiblingIndex(m_ImgSort);
            //判断是否拖拽到对应的插槽
            if (imageId == targetId)
            {
                // In Unity's event order a slot's OnDrop runs before OnEndDrag, so targetId
                // already holds the dropped-on slot's ID here.
                rectTrans.localScale = Vector3.zero;
                //实验触发的事件
                uiEventId = int.Parse(ScienceKnowledgeManager.instance.dropImageEventID[targetId+""]);
                //触发成功的事件
                CKEventManager.instance.NotifyKListener(uiEventId);
                // targetId is cleared so a later drag cannot match on a stale slot ID.
                targetId = -1;
                this.gameObject.SetActive(false);
            }
            else
            {
                // Broadcasting -1 hides every slot whose ID is not -1.
                Singleton<EventMgr>.GetInst().EventTrigger<int>(6003, -1);
                Debug.Log(rectTrans.localPosition);
            }
        }
    }
    /// <summary>
    /// Shows or hides the item. On showing, the list scrolls to the top after the current frame.
    /// </summary>
    public void OcResponse(bool vlaue)
    {
        gameObject.SetActive(vlaue);
        if (vlaue)
        {
            StartCoroutine(OnUpdateScroll(1));
        }
    }
}
