/*
 * Toggles a bottom panel with one button. iscLICK holds the next direction. When true, the panel
 * and its button slide from startPos to endPos over 0.2 s and go is shown. When false, they slide
 * back and go is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HandleBottomNav : MonoBehaviour
{
    public Button button;

    public RectTransform m_MoveTarget;
    public RectTransform m_ButtonTarget;
    public Vector3 startPos;
    public Vector3 endPos;

    public GameObject go;

    public bool iscLICK = true;
    void Start()
    {
        // The toggle starts in the closed state, so the first click opens the panel.
        iscLICK = true;
        button.onClick.AddListener(ToTop);
        go.SetActive(false);
       
    }

    public void ToTop()
    {
        if (iscLICK)
        {
            // Both targets snap to the start of the move before tweening, so a click during a
            // slide restarts from that end.
            m_MoveTarget.transform.localPosition = startPos;
            m_ButtonTarget.transform.localPosition = startPos;
            m_MoveTarget.transform.DOLocalMove(endPos, 0.2f).SetEase(Ease.Linear);
            m_ButtonTarget.transform.DOLocalMove(endPos, 0.2f).SetEase(Ease.Linear);
            go.SetActive(true);
            iscLICK = false;
        }
        else
        {
            m_MoveTarget.transform.localPosition = endPos;
            m_ButtonTarget.transform.localPosition = endPos;
            m_MoveTarget.transform.DOLocalMove(startPos, 0.2f).SetEase(Ease.Linear);
            m_ButtonTarget.transform.DOLocalMove(startPos, 0.2f).SetEase(Ease.Linear);
            go.SetActive(false);
            iscLICK = true;
        }
        
    }
}
