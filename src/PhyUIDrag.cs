/*
 * Handles dragging one weight in the lever experiment. A weight starts with isRest set; if a drag
 * ends without a slot drop, OnEndDrag returns it to m_Parent at its start position and plays the
 * fail effect. Unity's EventSystem delivers the drop before the end-drag. A PhyUISlot's OnDrop
 * therefore calls ResetPos first, which clears isRest and records the slot. OnEndDrag then
 * recounts the slot, copies its side onto this weight and the weights stacked above it, and raises
 * Equilibrium. The bottom weight, layer 1, carries the weights above it in gameObjectsDrag, which
 * PhyUISlot fills. Event 6007 makes slots recompute which weights can be grabbed.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class PhyUIDrag : CUIDrag, IEndDragHandler, IBeginDragHandler
{
    public List<GameObject> gameObjectsDrag = new List<GameObject>();

    [HideInInspector]
    public RectTransform rectTransfrom;
    CanvasGroup canvasGroup;
    Vector3 m_pos;
    public Transform m_Parent;

    public int m_LeverValue;
    public TDRotation m_TDRotation;
  
    /// <summary>
    /// Stays true while the weight is not in a slot; ResetPos clears it and InitWight sets it
    /// again.
    /// </summary>
    private bool isRest = true;

    private bool isCanDestry;
    public int m_Layer;

    /// <summary>
    /// Side of the slot the weight last landed in; LeverRecyle recycles only weights with one of
    /// these set.
    /// </summary>
    public bool isLeft,isRight;
    private Transform m_parentAndSlot;
    void Start()
    {
        rectTransfrom = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        m_pos = gameObject.transform.position;
    }


    public override void OnDrag(PointerEventData eventData)
    {
        // Turning off raycasts on the dragged weight lets the slot or recycle area under the
        // pointer receive the drop.
        canvasGroup.blocksRaycasts = false;
        m_TDRotation.m_WeightRecyle.SetActive(true);
        base.OnDrag(eventData);
        // Only the bottom weight of a stack pulls the weights above it along.
        if (m_Layer == 1)
        {
            UIFollow(gameObjectsDrag);
        }
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        Singleton<EventMgr>.GetInst().EventTrigger(6007);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (isRest)
        {
            transform.SetParent(m_Parent);
            rectTransfrom.anchorMin = new Vector2(0.5f, 0.5f);
            rectTransfrom.anchorMax = new Vector2(0.5f, 0.5f);
            // The guide text is cleared only when both sides have a non-zero moment.
            if (!m_TDRotation.isShowError)
            {
                if(m_TDRotation.m_LeftLeverValue.GetLeverValue()>0&& m_TDRotation.m_RightLeverValue.GetLeverValue() > 0)
                {
                    m_TDRotation.m_TextGuide.text = "";
                    m_TDRotation.m_TxtEffect.transform.DOScale(1, 0.5f);
                }              
            }
            if (!m_TDRotation.isAdjustmentBalance)
            {
                m_TDRotation.m_TextGuide.text = "拖动带刻度的杠杆支架，将杠杆支架放在水平桌面上，<size=21><color=#FF0000>并调节杠杆平衡。</color></size>";
            }
            // The fail effect grows to full size over 0.8 s and then shrinks back to 0.
            m_TDRotation.m_FailEffect.transform.DOScale(new Vector3(1f, 1f, 1f), 0.8f).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                m_TDRotation.m_FailEffect.transform.DOScale(0, 0.3f);
            });

            m_TDRotation.m_FailEffect.transform.position = Input.mousePosition;
            // Snaps back to the world position recorded in Start.
            transform.position = m_pos;
            transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        else
        {
            if (m_parentAndSlot != null)
            {
                // With anchoredPosition at 0, a pivot y of n hangs the rect n heights below the
                // anchor. Layer 1 spans from one height below up to the slot's center, and layer 2
                // sits directly beneath it.
                rectTransfrom.anchoredPosition = new Vector2(0, 0);                
                // Count and total are recomputed from the slot's children rather than adjusted, so
                // they match what is actually parented there.
                m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverNum = m_parentAndSlot.GetComponent<PhyUISlot>().transform.childCount;
                m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverValue = m_parentAndSlot.GetComponent<PhyUISlot>().GetChildAllValue();
                isLeft = m_parentAndSlot.GetComponent<PhyUISlot>().isLeft;
                isRight = m_parentAndSlot.GetComponent<PhyUISlot>().isRight;
                rectTransfrom.pivot = new Vector2(0.5f, m_Layer);
                for (int i = 0; i < gameObjectsDrag.Count; i++)
                {
                    if (gameObjectsDrag[i] != null)
                    {
                        int m = gameObjectsDrag[i].GetComponent<PhyUIDrag>().m_Layer;
                        gameObjectsDrag[i].GetComponent<PhyUIDrag>().isLeft = m_parentAndSlot.GetComponent<PhyUISlot>().isLeft;
                        gameObjectsDrag[i].GetComponent<PhyUIDrag>().isRight = m_parentAndSlot.GetComponent<PhyUISlot>().isRight;
                        gameObjectsDrag[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                        gameObjectsDrag[i].GetComponent<RectTransform>().pivot = new Vector2(0.5f, m);
                    }
                }
                // Equilibrium is raised before the relock so listeners see the new totals.
                Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Equilibrium);
                m_TDRotation.m_LeftLeverValue.LockOtherSlot();
                m_TDRotation.m_RightLeverValue.LockOtherSlot();
              
            }
        }
        Singleton<EventMgr>.GetInst().EventTrigger(6007);
        canvasGroup.blocksRaycasts = true;
        m_TDRotation.m_WeightRecyle.SetActive(false);
    }
    
    /// <summary>
    /// PhyUISlot.OnDrop calls this before OnEndDrag. The pivot y of leverNum + 1 hangs the new
    /// weight below the weights the slot has already counted.
    /// </summary>
    public void ResetPos(Transform parent)
    {
        isRest = false;
        m_parentAndSlot = parent;
        this.transform.SetParent(parent);
        rectTransfrom.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransfrom.anchorMax = new Vector2(0.5f, 0.5f);
        rectTransfrom.anchoredPosition = new Vector2(0f,0f);
        rectTransfrom.transform.localEulerAngles = new Vector3(0,0,0);
        rectTransfrom.pivot = new Vector2(0.5f, parent.GetComponent<PhyUISlot>().m_LeverValue.leverNum + 1);
        this.transform.SetAsLastSibling();
        m_TDRotation.ClearAllGame();
        m_TDRotation.CreateUI();     
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        // Lifting the bottom weight reopens every slot on its side so the whole stack can move to
        // another slot.
        if (m_Layer == 1)
        {
            if (isLeft)
            {
                m_TDRotation.m_LeftLeverValue.UnLockSlot();
            }
            else
            {
                m_TDRotation.m_RightLeverValue.UnLockSlot();
            }
        }
        if (m_parentAndSlot != null)
        {
            // An upper weight takes off only its own value and one from the count, and the slot
            // shrinks one step. The bottom weight lifts the whole stack, so the slot is zeroed.
            if (m_Layer != 1)
            {
                m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverValue -= m_LeverValue;
                m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverNum--;
                m_parentAndSlot.GetComponent<PhyUISlot>().GetHeight();
                Debug.LogError("---m_parent.GetComponent<PhyUISlot>().m_LeverValue.leverValue---" + m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverValue);
            }
            else
            {
                m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverValue = 0;
                m_parentAndSlot.GetComponent<PhyUISlot>().m_LeverValue.leverNum =0 ;
                m_parentAndSlot.GetComponent<PhyUISlot>().GetHeight();
            }
        }
    }

    public void UIFollow(List<GameObject> gameObjects)
    {
        for (int i = 0; i < gameObjects.Count; i++)
        {
            if (gameObjects[i] != null)
            {
                // Sets world positions, so the followers match this weight exactly, whatever their
                // parents are.
                gameObjects[i].transform.position = transform.position;
            }
        }
    }

    /// <summary>
    /// Frees the weights carried above this one and then this weight, then raises Equilibrium to
    /// update the balance.
    /// </summary>
    public void MDestroy()
    {
        for (int i = 0; i < gameObjectsDrag.Count; i++)
        {
            if (gameObjectsDrag[i] != null)
            {
                m_TDRotation.FreeWight(gameObjectsDrag[i]);
            }
        }
        m_TDRotation.FreeWight(this.gameObject);
        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Equilibrium);
    }

    /// <summary>
    /// Returns the weight to its resting state so it can be dragged out fresh.
    /// </summary>
    public void InitWight()
    {
        m_Layer = 0;
        isLeft = false;
        isRight = false;
        canvasGroup.blocksRaycasts = true;
        gameObjectsDrag.Clear();
        m_parentAndSlot = null;
        isRest = true;
    }



}
