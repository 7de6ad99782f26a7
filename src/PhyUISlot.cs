/*
 * Lever_value holds one slot's total weight, arm length, weight count and anchored position; Value
 * is their moment. PhyUISlot is a drop target on the lever. It reparents a dropped weight and the
 * weights it carries, recounts them, grows its rect by 60 units, and then recomputes which
 * children can be grabbed. Children form a stack: child 0 is the bottom, layer 1, and carries the
 * rest in its gameObjectsDrag. It tilts on ObserverTableFinish and relocks on event 6007;
 * OnDestroy removes both listeners.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

[System.Serializable]
public class Lever_value
{
    public int leverValue;
    public int lenghtValue;
    public int leverNum;
    public Vector2 leverPos;

    /// <summary>
    /// For example, weights totalling 30 on an arm of length 2 give a Value of 60.
    /// </summary>
    public int Value
    {
        get
        {
            return leverValue * lenghtValue;
        }
    }
}
public class PhyUISlot : MonoBehaviour, IDropHandler
{
    public Lever_value m_LeverValue;
    public TDRotation m_TDRotation;

    private float m_Width;
    private float m_Height;
    private RectTransform m_RectTransform;
    public bool isLeft,isRight;
    void Start()
    {
        m_RectTransform = GetComponent<RectTransform>();
        // Taken once at Start and read by LeverValueManager.GetLeverPostion.
        m_LeverValue.leverPos = new Vector2(m_RectTransform.anchoredPosition.x, m_RectTransform.anchoredPosition.y);
        Singleton<EventMgr>.GetInst().AddEventListener(EventDefine.ObserverTableFinish, LeverRotation);
        Singleton<EventMgr>.GetInst().AddEventListener(6007, LockNotOnTopGameObject);
        m_Width = m_RectTransform.sizeDelta.x;
        m_Height = m_RectTransform.sizeDelta.y;
    }

    public void OnDrop(PointerEventData eventData)
    {
        GameObject dropped = eventData.pointerDrag;
        if (dropped != null)
        {
            dropped.GetComponent<PhyUIDrag>().ResetPos(this.transform);
            // ResetPos has already reparented the dropped weight, so childCount includes it. The
            // carried weights are moved in afterwards, so leverNum may be low until
            // PhyUIDrag.OnEndDrag recounts it.
            m_LeverValue.leverNum = this.transform.childCount;
            for (int i = 0; i < dropped.GetComponent<PhyUIDrag>().gameObjectsDrag.Count; i++)
            {
                var m = dropped.GetComponent<PhyUIDrag>().gameObjectsDrag[i].GetComponent<PhyUIDrag>();
                m.ResetPos(this.transform);
            }
            m_LeverValue.leverValue = GetChildAllValue();         
            // Grows by 60 for each drop, however many weights arrive together.
            m_Height += 60;
            m_RectTransform.sizeDelta = new Vector2(m_Width, m_Height);

        }
        // Runs even when nothing was dragged.
        LockNotOnTopGameObject();

    }

    public int GetChildAllValue()
    {
        int childCount = transform.childCount;
        int weight = 0;
        for (int i = 0; i < childCount; i++)
        {
            int weight1 = transform.GetChild(i).GetComponent<PhyUIDrag>().m_LeverValue;
            weight += weight1;
        }
        return weight;
    }

    /// <summary>
    /// With three or more children, only the bottom and top ones accept raycasts; with four,
    /// children 0 and 3 open and 1 and 2 are blocked. With two children, both open. A single child
    /// is left as it is.
    /// </summary>
    public void LockNotOnTopGameObject()
    {
        CanvasGroup canvasGroup = new CanvasGroup();
        int childCount = transform.childCount;
        if (childCount >= 3)
        {
            transform.GetChild(childCount - 1).GetComponent<CanvasGroup>().blocksRaycasts = true;
            transform.GetChild(0).GetComponent<CanvasGroup>().blocksRaycasts = true;
            for (int i = 1; i < childCount - 1; i++)
            {
                transform.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = false;
            }
        }
        else if (childCount == 2)
        {
            for (int i = 0; i < childCount; i++)
            {
                transform.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = true;
            }

        }
        // The stack links are rebuilt before the layers are renumbered.
        DrogAllLever();
        SetIndexInDrag();
    }

    public void SetIndexInDrag()
    {
        if (this.transform.childCount == 0)
        {
            return;
        }
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Layer is the sibling index plus one, so the bottom weight is 1. PhyUIDrag uses it as
            // the pivot y and to pick out the bottom weight.
            transform.GetChild(i).GetComponent<PhyUIDrag>().m_Layer = i + 1;
        }
    }

    public void DrogAllLever()
    {
        if (this.transform.childCount == 0)
        {
            return;
        }
        List<GameObject> gameObjects = new List<GameObject>();
        // The old lists are dropped so that only the bottom weight carries the others; upper
        // weights get empty lists.
        transform.GetChild(0).GetComponent<PhyUIDrag>().gameObjectsDrag.Clear();
        for (int i = 1; i < this.transform.childCount; i++)
        {
            gameObjects.Add(transform.GetChild(i).gameObject);
            transform.GetChild(i).GetComponent<PhyUIDrag>().gameObjectsDrag = new List<GameObject>();
        }
        transform.GetChild(0).GetComponent<PhyUIDrag>().gameObjectsDrag = gameObjects;
    }

    public void LeverRotation()
    {
        float uiRoatationValue = m_TDRotation.uiDragValue;
        // The angle is clamped to ±30 degrees and its sign flipped: a uiDragValue of 45 rotates
        // the slot to -30 over 2.5 s.
        if (uiRoatationValue > 30)
        {
            uiRoatationValue = 30;
        }
        else if (uiRoatationValue < -30)
        {
            uiRoatationValue = -30;
        }
        gameObject.GetComponent<RectTransform>().DOLocalRotate(new Vector3(0, 0, -uiRoatationValue), 2.5f).SetEase(Ease.InOutQuad);
    }

    public void GetHeight()
    {
        // Shrinks by 60 only while the height is at least 150: 150 becomes 90, and 90 stays at 90,
        // the height ClearAllWeight sets.
        if (this.m_Height >= 150)
        {
            m_Height -= 60;
            m_RectTransform.sizeDelta = new Vector2(m_Width, m_Height);
            Debug.LogError("m_Height---" + m_Height);
        }      
    }

    public void ClearAllWeight()
    {
        Debug.LogError("ClearAllWeight()");
        int childCount = this.transform.childCount;
        m_Height = 90;
        m_RectTransform.sizeDelta = new Vector2(m_Width, m_Height);
        if (childCount > 0)
        {
            m_LeverValue.leverNum = 0;
            m_LeverValue.leverValue = 0;
            // Frees GetChild(0) childCount times, with the count taken before the loop. This walks
            // the whole stack only if each FreeWight call takes that child out of this transform.
            for (int i = 0; i < childCount; i++)
            {
                m_TDRotation.FreeWight(this.transform.GetChild(0).gameObject);
            }
        }
    }

    void OnDestroy()
    {
        Singleton<EventMgr>.GetInst().RemoveEventListener(EventDefine.ObserverTableFinish, LeverRotation);
        Singleton<EventMgr>.GetInst().RemoveEventListener(6007, LockNotOnTopGameObject);
    }
}
