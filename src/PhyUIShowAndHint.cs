/*
 * A draggable item that hides the frame tip and the guide once dragged. It always returns to its
 * start position when the drag ends or Pos is called; PhyUISlotShowAndHint acts on its drop.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PhyUIShowAndHint : CUIDrag, IEndDragHandler
{
    private Vector3 m_StartPos;
    public GameObject m_FrameTips;
    public GameObject m_Guide;

    void Start()
    {
        m_StartPos = transform.position;
    }
    public override void OnDrag(PointerEventData eventData)
    {
        // Raycasts are turned off during the drag so the drop target below receives the drop.
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = false;
        m_FrameTips.SetActive(false);
        m_Guide.SetActive(false);        
        base.OnDrag(eventData);
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        this.transform.position = m_StartPos;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }
    public void Pos()
    {
        this.transform.position = m_StartPos;
        this.gameObject.GetComponent<CanvasGroup>().blocksRaycasts = true;
    }

}
