/*
 * A draggable UI answer card. Init sets its id and text, and OnActive shows and resets it. While
 * being dragged it follows the pointer and lets raycasts pass through to whatever lies beneath. At
 * drag end it returns to its starting position unless AnswerRightAction has marked it correct and
 * hidden it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 控制选项卡
public class CkSPecialChemistryAnswerItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{

    [SerializeField]
    private Canvas canvas;

    public GameObject cachedGamObject { get; private set; }
    public int Id { get; set; }
    /// <summary>
    /// Starting anchored position, taken in Awake and restored by OnReset.
    /// </summary>
    private Vector2 m_origionPos;
    private RectTransform m_rectTransform;
    private CanvasGroup m_CanvasGroup;
    private Text m_text;
    private bool hasCorrect;

    void Awake()
    {
        cachedGamObject = gameObject;
        m_rectTransform = GetComponent<RectTransform>();
        m_CanvasGroup = GetComponent<CanvasGroup>();
        m_text = GetComponentInChildren<Text>();
        m_origionPos = m_rectTransform.anchoredPosition;
    }

    void Start()
    {

    }

    public void AnswerRightAction()
    {
        hasCorrect = true;
        cachedGamObject.SetActive(false);
    }

    public void AnswerErrorAction()
    {
        hasCorrect = false;
        OnReset();
    }

    public void Init(int id, string str)
    {
        Id = id;
        m_text.text = str;
    }

    public void OnActive(bool isActive)
    {
        cachedGamObject.SetActive(isActive);
        if (isActive)
        {
            hasCorrect = false;
            OnReset();
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        m_CanvasGroup.blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        // The pointer delta is in screen pixels; dividing by the canvas scale factor converts it
        // to canvas units. Example: a 20 px move at scale 2 shifts the card 10 units.
        m_rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_CanvasGroup.blocksRaycasts = true;
        if (!hasCorrect)
        {
            OnReset();
        }
    }

    void OnReset()
    {
        if (!cachedGamObject.activeSelf)
        {
            cachedGamObject.SetActive(true);
        }
        m_CanvasGroup.blocksRaycasts = true;
        m_rectTransform.anchoredPosition = m_origionPos;
    }
}
