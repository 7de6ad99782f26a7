/*
 * Plain data holders for a special chemistry experiment: base and guide entries, extra
 * interaction-panel settings, the experiment's camera pose and tips, feature camera poses,
 * introduction buttons and discussion questions. They carry no logic, and the fill-question
 * settings stay as raw LitJson JsonData.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

// 特殊化学实验 基础数据
public class CKSecialChemistryBaseInfo {
    public string m_knowledgeName;
}

// 特殊化学实验 引导说明数据
public class CKSecialChemistryGuidInfo {
    public string m_textInfo;
    public string m_audiopath;
};

/// <summary>
/// 特殊化学实验 交互界面 需要改的其他配置
/// </summary>
public class CKSpecialChemistryInteratOtherInfo {
    // 选做题
    public bool m_ShowFillQA;
    public JsonData m_FillQAJson;

    // 知识讲解
    public bool m_ShowKnowledgeInfo;
    public string m_KnowledgeInfoStr;

    // 交互界面自定义 按钮
    public bool m_ShowCustomPanel;
    public string m_CustomPanelBtnName;
    public string m_CustomPanelImg;
    public string m_ShowCustomTxt;
}

/// <summary>
/// 特殊化学试验 实验数据
/// </summary>
public class CKSpecialChemistryInteratInfo {
    public string m_interactSubId;
    /// <summary>
    /// Created empty with each instance so callers can add entries without a null check; the same
    /// holds for m_FeatureCameraInfoDic and the discussion lists.
    /// </summary>
    public Dictionary<string, CKSpecialChemistryInteractTipInfo> m_TipInfoDic = new Dictionary<string, CKSpecialChemistryInteractTipInfo>();
            
    /// <summary>
    /// Defaults to an empty string, while the other strings in this class start as null.
    /// </summary>
    public string m_labName = string.Empty;
    public Vector3 m_cameraPos;
    public Vector3 m_cameraRot;
    public string m_StartTip;
    public string m_FinishTip;
    public string m_btnName;

    public Dictionary<string, CKSpecialChemistryFeatureCameraInfo> m_FeatureCameraInfoDic = new Dictionary<string, CKSpecialChemistryFeatureCameraInfo>();
}

/// <summary>
/// 特殊化学实验 实验序号数据
/// </summary>
public class CKSpecialChemistryInteractTipInfo {
    /// <summary>
    /// All three strings start empty rather than null.
    /// </summary>
    public string m_TipId = string.Empty;
    public string m_Text = string.Empty;
    public string m_SoundUrl = string.Empty;
}

/// <summary>
/// 特殊化学实验 特写镜头数据
/// </summary>
public class CKSpecialChemistryFeatureCameraInfo {
    public string m_cameraId = string.Empty;
    public Vector3 m_cameraPos;
    public Vector3 m_cameraRot;
    public float m_delayBackTime;
}

/// <summary>
/// 特殊化学实验 介绍
/// </summary>
public class CKSpecialChemistryIntruduceInfo {
    public string m_btnName;
    public int m_btnId;              // 序号
    public string m_content;         // 介绍内容
};

/// <summary>
/// 特殊化学实验 思考讨论
/// </summary>
public class CKSpecialChemistryDiscussInfo {
    /// <summary>
    /// Two separate lists; nothing here keeps their lengths in step.
    /// </summary>
    public List<string> m_question = new List<string>();
    public List<string> m_answer = new List<string>();
}
