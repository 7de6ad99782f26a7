/*
 * Shows one favourite knowledge-point row. Init fills its name, position number and progress fill.
 * The choose button makes the row the current knowledge point and raises the view-change event
 * with its ID. The cancel button asks the server to remove the favourite and hides the row only
 * when the reply code is 0.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 收藏夹 List 中书本的 知识点 Item
/// </summary>
public class CollectionKPItem : MonoBehaviour
{
    public Image m_KPProgressImage; // 学习进度
    public Text m_KPName; // 知识点名字
    public Text m_KPNum; // 知识点序号
    public Button m_btnChooseKP; // 选中跳转
    public Button m_btnCancelFavorList; // 取消收藏

    private CKnowledgeInfo m_knowledgeInfo;

    void Start()
    {
        m_btnChooseKP.onClick.RemoveAllListeners();
        m_btnChooseKP.onClick.AddListener(() =>
        {
            // m_knowledgeInfo is read at click time, so InitCollectionKPItem must run before any
            // click.
            CUserInfoManager.instance.m_CurrKID = m_knowledgeInfo.m_KID;
            Singleton<EventMgr>.GetInst().EventTrigger<int>(ListenTypeEnum.MSG_VIEW_WINDOW.CHANGE, m_knowledgeInfo.m_KID);

        });

        m_btnCancelFavorList.onClick.RemoveAllListeners();
        m_btnCancelFavorList.onClick.AddListener(tt);
    }

    /// <summary>
    /// 初始化 KP IEM
    /// </summary>
    /// <param name="info"></param>
    public void InitCollectionKPItem(CKnowledgeInfo info, int num)
    {
        m_knowledgeInfo = info;
        m_KPName.text = info.m_KName;
        m_KPNum.text = num.ToString();
        SetProgress(info.m_KnowledgeProgress); //设置进度条

    }

    private void SetProgress(float progress)
    {
        // Image.fillAmount takes values from 0 to 1, so progress is expected as a fraction; for
        // example, 0.5 fills half.
        m_KPProgressImage.fillAmount = progress;
    }


    private void ResolverJsonUnCollect(JsonData jsonData)
    {
        int code = int.Parse(jsonData["code"].ToString());
        // On failure the message is logged and the row stays visible.
        if (code != 0)
        {
            string msg = jsonData["msg"].ToString();
            Debug.Log("ResolverJsonUnCollect Error!" + msg);
            return;
        }
        //取消收藏成功
        gameObject.SetActive(false);
    }

    private void tt()
    {
        string knowledgeId = m_knowledgeInfo.m_KID.ToString();
        Singleton<PostMgr>.GetInst().CancelFavorList(knowledgeId, ResolverJsonUnCollect);

    }


}
