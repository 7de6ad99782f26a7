using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds one label's settings keyed by event id; a single label instance can show different content
/// per event.
/// </summary>
public class CKModelLabelInfo : CK3DBASE
{
    public int m_ModelLabelID = 0;
    public Dictionary<int, ModelLabelInfo> m_ModelLabelsMap = new Dictionary<int, ModelLabelInfo>();
    public void MapToString()
    {
    }
}

/// <summary>
/// A label over a part of a model: InitModelLabel gives it its settings per event; when the
/// knowledge point raises one of those events the label shows that event's text at its size and
/// turn, and follows its target part (the knowledge point's object m_TargetID, child
/// m_TargetPath) on the screen. A tap raises the label's linked event, if it has one.
/// </summary>
public class CKModelLabel : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler
{
    public UnityEngine.UI.Text m_Text;

    private CKModelLabelInfo m_CKModelLabelInfo;
    private ModelLabelInfo m_CurrentLabel;
    private Transform m_Target;

    public void InitModelLabel(CKModelLabelInfo info)
    {
        m_CKModelLabelInfo = info;
        CKEventManager.instance.AddKEvent(OnKEvent);
    }

    private void OnKEvent(int eventID)
    {
        ModelLabelInfo label;
        if (this == null || !m_CKModelLabelInfo.m_ModelLabelsMap.TryGetValue(eventID, out label))
        {
            return;
        }
        m_CurrentLabel = label;
        m_Text.text = label.m_strLabel;
        RectTransform rect = transform as RectTransform;
        if (rect != null)
        {
            rect.sizeDelta = label.m_LabelSize;
        }
        transform.localEulerAngles = label.m_LabelRot;
        m_Target = null;
        GameObject target;
        if (CKnowledgeManager.instance.GetKnowledgeTargetDic().TryGetValue(label.m_TargetID, out target) && target != null)
        {
            m_Target = string.IsNullOrEmpty(label.m_TargetPath) ? target.transform : target.transform.Find(label.m_TargetPath);
        }
    }

    void LateUpdate()
    {
        if (m_Target == null || Camera.main == null || transform.parent == null)
        {
            return;
        }
        Vector2 screenPosition = Camera.main.WorldToScreenPoint(m_Target.position);
        Vector2 localPosition;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, screenPosition, null, out localPosition))
        {
            ((RectTransform)transform).anchoredPosition = localPosition;
        }
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_CurrentLabel != null && m_CurrentLabel.m_EventTriggerID > 0)
        {
            CKEventManager.instance.NotifyKListener(m_CurrentLabel.m_EventTriggerID);
        }
    }
}
