/*
 * One row of the favourites list, which InitItem fills with a book and one of its knowledge
 * points. Clicking the row opens that point; the second button asks the server to remove the
 * favourite and hides the row once that succeeds.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class CollectItem : UnityEngine.MonoBehaviour
{
    [SerializeField] public Button btnItem;
    [SerializeField] public Text textBookName;
    [SerializeField] public Button btnText;
    [SerializeField] public Image imgbookIMage;
    [SerializeField] public Text textknowleageName;
    [SerializeField] public Text textbookName02;
    [SerializeField] public Text textSectionName;
    [SerializeField] public Text texttime;

    private CKnowledgeInfo m_knowledgeInfo;

    private CollectionBookInfo m_CollectionBookInfo;
    void OnEnable()
    {

    }

    public void InitItem(CollectionBookInfo binfo, CKnowledgeInfo info)
    {
        m_knowledgeInfo = info;
        m_CollectionBookInfo = binfo;
        textBookName.text = textbookName02.text = m_CollectionBookInfo.m_strBookName;
        textknowleageName.text = m_knowledgeInfo.m_KName;
        textSectionName.text = m_knowledgeInfo.m_KName;
        // CollectPanel's pool reuses rows, so old click handlers are removed before new ones are
        // added; otherwise one click would fire for several points.
        btnItem.onClick.RemoveAllListeners();
        btnText.onClick.RemoveAllListeners();
        btnItem.onClick.AddListener(() =>
        {
            // The current knowledge id is set before the open event fires.
            CUserInfoManager.instance.m_CurrKID = m_knowledgeInfo.m_KID;
            Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Event_OpenKnowledgePointWindow, m_knowledgeInfo.m_KID);
        });
        btnText.onClick.AddListener(RequestUnCollectKnowledge);
    }

    void ResolverJsonUnCollect(JsonData jsonData)
    {
        int code = int.Parse(jsonData["code"].ToString());
        // On an error code the row stays visible.
        if (code != 0) { string msg = jsonData["msg"].ToString(); Debug.Log("ResolverJsonUnCollect Error!" + msg); return; }
        //success
        this.gameObject.SetActive(false);
    }

    void RequestUnCollectKnowledge()
    {
        string kId = m_knowledgeInfo.m_KID.ToString();
        Singleton<PostMgr>.GetInst().CancelFavorList(kId, ResolverJsonUnCollect);
    }
}
