/*
 * Shows one target area for a dragged model. Init places and sizes the image from its UI info and
 * sizes a trigger collider to match, and the square hides itself when a CKDragSuccess event
 * carries its own id.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKModelTartgetSquare : MonoBehaviour {

    private Image m_Image;

    private BoxCollider m_Boxcollider;

    private CKUIBase m_UiInfo;

    /// <summary>
    /// Returns -1 until Init supplies the UI info.
    /// </summary>
    public int GetId
    {
        get
        {
            if(m_UiInfo != null)
            {
                return m_UiInfo.m_id;
            }
            else
            {
                return -1;
            }
        }
    }

    public static readonly float ModelUIScale = 1.1f;

    private void Awake()
    {
        m_Image = GetComponent<Image>();
        m_Boxcollider = GetComponentInChildren<BoxCollider>();

        if (m_Boxcollider == null)
        {
            m_Boxcollider = this.gameObject.AddComponent<BoxCollider>();
        }
        // Marked as a trigger so overlaps are reported without physical collisions.
        m_Boxcollider.isTrigger = true;

        // Resolves to the private int overload, which hides the square only when the event id
        // equals its own id; OnDestroy removes the same listener.
        Singleton<EventMgr>.GetInst().AddEventListener<int>(EventDefine.CKDragSuccess, SetSquareActive);
    }

    public void Init(CKUIBase uiBase)
    {
        m_UiInfo = uiBase;
        RectTransform m_RectTransform = m_Image.rectTransform;
        m_RectTransform.anchoredPosition = m_UiInfo.m_UIPos;
        m_RectTransform.sizeDelta = m_UiInfo.m_UIsizeDelta;

        // Collider is 10% larger than the image: a 200 by 100 size gives a box of 220 by 110, with
        // a fixed depth of 100.
        Vector3 BoxSize = new Vector3(m_RectTransform.sizeDelta.x * ModelUIScale, m_RectTransform.sizeDelta.y * ModelUIScale,100f);

        m_Boxcollider.size = BoxSize;
    }

    public void SetSquareActive(bool isActive)
    {
        gameObject.SetActive(isActive);
        SetSquareColidderActive(isActive);
    }

    public void SetSquareColidderActive(bool isActive)
    {
        m_Boxcollider.enabled = isActive;
    }

    private void SetSquareActive(int id)
    {
        if(id == m_UiInfo.m_id)
        {
            SetSquareActive(false);
        }
    }

    private void OnDestroy()
    {
        m_UiInfo = null;
        Singleton<EventMgr>.GetInst().RemoveEventListener<int>(EventDefine.CKDragSuccess, SetSquareActive);
    }
}
