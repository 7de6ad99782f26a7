/*
 * LearnInfo holds one book's progress. StudyCenterPanel fetches every book's progress each time it
 * is enabled and shows each one as a pooled LearnItem. InitLearnInfoWidget frees the old items,
 * then requests progress. The callback parses every entry, including its LastNode object, into a
 * LearnInfo and creates an item for it. Next, the progress widget height is set from the item
 * count. If content exceeds 720, a scroll value is sent through the home page event, and then the
 * layout is rebuilt.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LearnInfo
{
    /// <summary>
    /// Progress as a 0–1 fraction, shown by LearnItem as a bar fill and a percentage.
    /// </summary>
    public float m_fPercent;
    public string m_ImgUrl = string.Empty;
    public string m_strName = string.Empty;
    public string m_strLastNodeKPName = string.Empty;
    public string m_LastNodeKPURL = string.Empty;
    public int m_BID;
    /// <summary>
    /// Id of the last studied node; LearnItem ignores clicks when it is zero or below.
    /// </summary>
    public int m_LastNodeKPID;
}


public class StudyCenterPanel : MonoBehaviour
{
    [SerializeField]
    GameObject LogoutGo;
    public Button btnGologin;

    public LearnItem m_LearnBookItem;
    ObjectPoolSystem.CObjectPoolManager<LearnItem> m_LearnBooksPool;
    public RectTransform m_rtPool;
    public RectTransform m_LearnBookItemGrid;
    public RectTransform m_LearnProgressWidget;
    public RectTransform m_VerticalLayoutGroup;
    List<LearnItem> m_Books = new List<LearnItem>();
    private float m_LearnProgressWidgetHeight;
    private float m_CollectionWidgetHeight;
    /// <summary>
    /// Fixed height added for the top area when computing the scroll range.
    /// </summary>
    private float m_topItemHeight = 70f;

    void Awake()
    {
        m_LearnBooksPool = new ObjectPoolSystem.CObjectPoolManager<LearnItem>();
        m_LearnBooksPool.InitUIPool(m_LearnBookItem, 10, 100, m_rtPool.gameObject, "LearnItem");
    }

    private void Start()
    {
        btnGologin.onClick.AddListener(delegate() {
            MonoSingleton<UIMgr>.GetInst().PushPanel("LoginPanel");
        });
    }

    void OnEnable()
    {
        InitLearnInfoWidget();
    }

    public void InitLearnInfoWidget()
    {
        LogoutGo.gameObject.SetActive(false);
        // Old items are freed before the request, so the list stays empty until the response
        // arrives, and an error leaves it empty.
        ClearLearnBookItem();
        Singleton<PostMgr>.GetInst().GetLearnProgress(ResolverLearnProgress);
    }
    /// <summary>
    /// 用Http方式，获取学习进度
    /// </summary>

    private void ResolverLearnProgress(JsonData json)
    {
        int code = int.Parse(json["code"].ToString());
        // On a non-zero code the error is only logged, and the widget height is not recalculated.
        if (code != 0)
        {
            string msg = json["msg"].ToString();
            Debug.Log("ResolverLearnProgress Error!" + msg);
            return;
        }

        int count = json["data"].Count;
        JsonData BookInfoLearn = json["data"];


        for (int i = 0; i < count; i++)
        {
            JsonData _valueInfo = BookInfoLearn[i];
            LearnInfo LIFO = new LearnInfo();
            LIFO.m_fPercent = float.Parse(_valueInfo["Percent"].ToString());
            LIFO.m_BID = int.Parse(_valueInfo["Id"].ToString());
            LIFO.m_strName = _valueInfo["Name"].ToString();

            JsonData _lastNode = _valueInfo["LastNode"];
            // Every entry must have a LastNode with a numeric Id. The cover image URL comes from
            // LastNode, not from the book itself.
            LIFO.m_LastNodeKPID = int.Parse(_lastNode["Id"].ToString());
            LIFO.m_strLastNodeKPName = _lastNode["Name"].ToString();
            LIFO.m_ImgUrl = _lastNode["ImgUrl"].ToString();
            LIFO.m_LastNodeKPURL = _lastNode["BookNodeUrl"].ToString();
            CreatLearnBookItem(LIFO);
        }
        SetLearnInfoWidgetHeight();

    }

    public void CreatLearnBookItem(LearnInfo info)
    {
        var gameObj = m_LearnBooksPool.Allocate();
        gameObj.transform.SetParent(m_LearnBookItemGrid.transform);
        gameObj.GetComponent<RectTransform>().localPosition = Vector3.zero;
        gameObj.GetComponent<RectTransform>().localScale = Vector3.one;
        // Deactivated here and switched back on by InitLearnBookItem.
        gameObj.gameObject.SetActive(false);
        gameObj.InitLearnBookItem(info);
        m_Books.Add(gameObj);
    }

    public void ClearLearnBookItem()
    {
        int count = m_Books.Count;
        if (count <= 0)
        {
            return;
        }
        for (int i = 0; i < count; i++)
        {
            m_LearnBooksPool.Free(m_Books[i]);
        }
        m_Books.Clear();
    }

    private string ChooseFirstName(string name)
    {
        // Returns the text before the first space; a name without spaces comes back whole.
        string[] names = name.Split(new char[] { ' ' });
        return names[0];
    }

    private void SetLearnInfoWidgetHeight()
    {
        int count = m_Books.Count;
        Vector2 size = m_LearnProgressWidget.sizeDelta;
        // Items are laid out two per row at 240 each, plus 80. For example, 3 items give 1*240 +
        // 1*240 + 80 = 560. An empty list gets 320.
        size.y = count == 0 ? 320 : ((count / 2) * 240 + (count % 2) * 240 + 80);
        m_LearnProgressWidget.sizeDelta = size;
        m_LearnProgressWidgetHeight = size.y;
        ChangeWindowHeight();
        ResetWidgetHeight();
    }

    private void ResetWidgetHeight()
    {
        // Forces the vertical layout to recompute at once so the new sizeDelta takes effect this
        // frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(m_VerticalLayoutGroup);
    }

    private void ChangeWindowHeight()
    {
        float needHeight = (m_CollectionWidgetHeight)
            + m_topItemHeight
            + (m_LearnProgressWidgetHeight);

        // Only content above 720 counts. With the collection height at 0, 3 items give 560 + 70 =
        // 630, so nothing is sent. 5 items give 800 + 70 = 870, which sends 150 + 1440 = 1590.
        float canMoveHeight = needHeight - 720 < 0 ? 0 : needHeight - 720;
        if (canMoveHeight > 0)
        {
            canMoveHeight += 720 * 2;
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<float>(UpdateEvent.HOMEPAGE_SCROLLHORIZONTAL_BYVALUE, canMoveHeight);

        }
    }

}
