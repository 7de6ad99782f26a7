/*
 * Lists the current book's leaf knowledge points and lets the user step through them, toggle voice
 * narration, mark a point as collected and pick the rotate or move camera mode. Awake subscribes
 * handlers on the event manager that show, enable and rename the previous and next panel buttons
 * and show the question toggles; OnDestroy removes the same handlers. OnEnter resets the toggles
 * and requests the book info, and ResolverTest flattens the reply into knowleagelist and points
 * Index at the current knowledge ID. The Pre and Next buttons then move Index and call NewPoint.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 知识点窗口
/// </summary>
public class KnowleageWindow : BasePanel
{
    public RectTransform handleRect;
    public Button btnQuit;
    public Toggle togVoice;
    public Toggle togMove;
    public Toggle togRotat;
    public Toggle togCollect;
    public Text txKnowlegaeName;
    public Sprite _sprite1;
    public Sprite _sprite2;
    public Image collImg;
    public Sprite _collectSpr;
    public Sprite _unCollectSpr;
    public Image image;
    public Button btnPre;
    public Button btnNext;
    public Button btnPrevPanel;
    public Button btnNextPanel;
    public RectTransform leftMenus;
    /// <summary>
    /// Direction of the last step, set just before NewPoint is called.
    /// </summary>
    private KnowIndex knowIndex;

    /// <summary>
    /// Position in knowleagelist; it is -1 until ResolverTest finds the current knowledge ID, and
    /// it keeps its old value when no entry matches.
    /// </summary>
    [SerializeField] private int Index = -1; //当前知识ID

    /// <summary>
    /// Holds only leaf entries, in chapter and lesson order, so Index counts leaves rather than
    /// chapters or lessons.
    /// </summary>
    [SerializeField] private List<IDataInterface> knowleagelist = new List<IDataInterface>(); //知识点列表

    protected override void Awake()
    {
        base.Awake();
        AddPNBtnsListener();
        // Both panel buttons start hidden until an event asks to show them.
        ShowPrevPanelBtn(false);
        ShowNextPanelBtn(false);
    }

    private void AddPNBtnsListener()
    {
        // Every listener added here must be removed in RemovePNBtnsListener with the same event,
        // type argument and handler, or the event manager keeps calling into a destroyed window.
        Singleton<EventMgr>.GetInst().AddEventListener<bool>((int)CustEvent.ShowPrevPanelBtn, ShowPrevPanelBtn); 
        Singleton<EventMgr>.GetInst().AddEventListener<bool>((int)CustEvent.SetPrevPanelBtnState, SetPrevPanelBtnState);
        Singleton<EventMgr>.GetInst().AddEventListener<string>((int)CustEvent.SetPrevPanelBtnName, SetPrevPanelBtnName);

        Singleton<EventMgr>.GetInst().AddEventListener<bool>((int)CustEvent.ShowNextPanelBtn, ShowNextPanelBtn);
        Singleton<EventMgr>.GetInst().AddEventListener<bool>((int)CustEvent.SetNextPanelBtnState, SetNextPanelBtnState);
        Singleton<EventMgr>.GetInst().AddEventListener<string>((int)CustEvent.SetNextPanelBtnName, SetNextPanelBtnName);

        Singleton<EventMgr>.GetInst().AddEventListener<bool>((int)CustEvent.ShowQABdg, ShowQABg);
        // These buttons only raise PrevPanel and NextPanel; whoever listens decides what a step
        // means.
        this.btnPrevPanel.onClick.AddListener(() =>
        {
            Singleton<EventMgr>.GetInst().EventTrigger((int)CustEvent.PrevPanel);
        });
        this.btnNextPanel.onClick.AddListener(() =>
        {
            Singleton<EventMgr>.GetInst().EventTrigger((int)CustEvent.NextPanel);
        });
    }

    private void RemovePNBtnsListener()
    {
        Singleton<EventMgr>.GetInst().RemoveEventListener<bool>((int)CustEvent.ShowPrevPanelBtn, ShowPrevPanelBtn);
        Singleton<EventMgr>.GetInst().RemoveEventListener<bool>((int)CustEvent.SetPrevPanelBtnState, SetPrevPanelBtnState);
        Singleton<EventMgr>.GetInst().RemoveEventListener<string>((int)CustEvent.SetPrevPanelBtnName, SetPrevPanelBtnName);

        Singleton<EventMgr>.GetInst().RemoveEventListener<bool>((int)CustEvent.ShowNextPanelBtn, ShowNextPanelBtn);
        Singleton<EventMgr>.GetInst().RemoveEventListener<bool>((int)CustEvent.SetNextPanelBtnState, SetNextPanelBtnState);
        Singleton<EventMgr>.GetInst().RemoveEventListener<string>((int)CustEvent.SetNextPanelBtnName, SetNextPanelBtnName);

        Singleton<EventMgr>.GetInst().RemoveEventListener<bool>((int)CustEvent.ShowQABdg, ShowQABg);
    }

    /// <summary>
    /// 显示隐藏问答标志
    /// </summary>
    /// <param name="b"></param>
    private void ShowQABg(bool b)
    {
        // The voice, move and rotate toggles are shown or hidden together.
        togVoice.gameObject.SetActive(b);
        togMove.gameObject.SetActive(b);
        togRotat.gameObject.SetActive(b);
    }

    /// <summary>
    /// 上一步按钮设置
    /// </summary>
    /// <param name="b"></param>
    private void ShowPrevPanelBtn(bool b)
    {
        this.btnPrevPanel.gameObject.SetActive(b);
    }
    private void SetPrevPanelBtnState(bool b)
    {
        // Turning off the Button component makes it stop reacting to clicks while its object stays
        // visible.
        this.btnPrevPanel.enabled = b;
    }
    private void SetPrevPanelBtnName(string n)
    {
        // The label is the first Text found under the button.
        this.btnPrevPanel.GetComponentInChildren<Text>().text = n;
    }

    /// <summary>
    /// 下一步按钮设置
    /// </summary>
    /// <param name="b"></param>
    private void ShowNextPanelBtn(bool b)
    {
        this.btnNextPanel.gameObject.SetActive(b);
    }
    private void SetNextPanelBtnState(bool b)
    {
        this.btnNextPanel.enabled = b;
    }
    private void SetNextPanelBtnName(string n)
    {
        this.btnNextPanel.GetComponentInChildren<Text>().text = n;
    }

    protected override void Start()
    {
        base.Start();
        this.btnQuit.onClick.AddListener(() =>
        {
            Utils.Quit();
            // Ends the record under the id stored in StartRecordId.
            Singleton<DataRecordPoint>.GetInst()
                .EndRecord(Singleton<DataRecordPoint>.GetInst().StartRecordId, null);
        });

        this.togVoice.onValueChanged.AddListener((bool value) =>
        {
            // _sprite1 marks voice on and _sprite2 marks voice off.
            this.image.sprite = value ? _sprite1 : _sprite2;
            CUserInfoManager.instance.IsOpenVoice = value;
            // StartAutoPlay is raised on every change, whether voice was turned on or off.
            Singleton<EventMgr>.GetInst().EventTrigger((int)CustEvent.StartAutoPlay);
        });

        // The listener is already attached, so if the stored setting differs from the toggle's
        // current value, this assignment runs it and raises StartAutoPlay.
        togVoice.isOn = CUserInfoManager.instance.IsOpenVoice;

        #region 收藏
        this.togCollect.onValueChanged.AddListener(Collect);
        #endregion
        
        #region 相机
        // Only a toggle being turned on writes the camera action type; turning one off changes
        // nothing.
        togRotat.isOn = true;
        togMove.isOn = false;
        togMove.onValueChanged.AddListener(
            (bool isOn) =>
            {
                if (isOn)
                {
                    CKnowledgeManager.instance.ckCameraActionType = (int)KnowleageCameraAction.Move;
                }
            });
        togRotat.onValueChanged.AddListener(
            (bool isOn) =>
            {
                if (isOn)
                {
                    CKnowledgeManager.instance.ckCameraActionType = (int)KnowleageCameraAction.Rotate;
                }
            });
        #endregion

        #region 前进后退
        this.btnPre.onClick.AddListener(() =>
        {
            if (Index == 0)
            {
                // No wrap at the start: the first point shows a tip and Index stays 0.
                MonoSingleton<CommonTips>.GetInst().ShowTips("当前知识点为第一个知识点！",true);

                return;
            }

            Index--;
            knowIndex = KnowIndex.Pre;
            NewPoint();
        });
        this.btnNext.onClick.AddListener(() =>
        {
            // Next wraps around: with 5 points, Index 4 becomes 0.
            if (Index == knowleagelist.Count-1)
            {
                Index = 0;
            }
            else
            {
                Index ++;
            }
            knowIndex = KnowIndex.Next;
            NewPoint();
        });
        #endregion
    }
    #region 知识点切换

    private void NewPoint()
    {
    }
    #endregion

    public override void OnEnter()
    {
        base.OnEnter();
        // Each entry returns to rotate mode; whenever a value actually changes, the assignment
        // runs the toggle's listener.
        togRotat.isOn= true;
        togMove.isOn = false;
        this.togVoice.isOn = CUserInfoManager.instance.IsOpenVoice;
        // Set directly because the toggle's listener does not fire when isOn keeps its value.
        this.image.sprite = togVoice.isOn ? _sprite1 : _sprite2;
        VLog.LogError("CUserInfoManager.instance.m_CurrBID--"+CUserInfoManager.instance.m_CurrBID);
        // The reply arrives later through ResolverTest, so Index and the name label are valid only
        // after that.
        Singleton<PostMgr>.GetInst().GetBookInfo(CUserInfoManager.instance.m_CurrBID,ResolverTest);
    }

    private void OnDestroy()
    {
        RemovePNBtnsListener();
    }
    //点击收藏
    private void Collect(bool value)
    {
        // Collecting only swaps the icon.
        if (value)
        {
            collImg.sprite = _collectSpr;
        }
        else
        {
            collImg.sprite = _unCollectSpr;
        }
    }

    #region 只返回所有知识点列表
    private void ResolverTest(JsonData json)
    {
        // Cleared first so that entering the window again does not duplicate entries.
        knowleagelist.Clear();
        int code_ = 0;
        // A code that fails to parse leaves code_ at 0 and is treated as success.
        int.TryParse(json.TryParse("code"), out code_);
        if (code_ != 0)
        {
            MonoSingleton<CommonTips>.GetInst().ShowTips("数据解析失败", true);
            return;
        }
        BookInfo binfo_ = json["data"].GetBookInfo();
        int length_ = binfo_.Chapter.Count;
        for (int i = 0; i < length_; i++)
        {
            ChapterInfo cinfo_ = binfo_.Chapter[i].GetChapterInfo();
            VLog.LogError("cinfo_.Linfos.Count=---" + cinfo_.Linfos.Count);
            for (int j = 0; j < cinfo_.Linfos.Count; j++)
            {
                // A lesson flagged LastNode is itself a leaf; otherwise only its knowledge items
                // flagged LastNode are added, and the rest are skipped without looking deeper.
                if (cinfo_.Linfos[j].LastNode)
                {
                    knowleagelist.Add(cinfo_.Linfos[j]);
                }
                else
                {
                    LessonInfo linfo_ = cinfo_.Linfos[j];
                    for (int k = 0; k < linfo_.KInfos.Count; k++)
                    {
                        if (linfo_.KInfos[k].LastNode)
                        {
                            knowleagelist.Add(linfo_.KInfos[k]);
                        }
                    }
                }
            }
        }
        VLog.LogError("knowleagelist.Count--3" + knowleagelist.Count);
        // The first entry whose ID equals the current knowledge ID sets Index and the name label.
        for (int i = 0; i < knowleagelist.Count; i++)
        {
            if (knowleagelist[i].ID == CUserInfoManager.instance.m_CurrKID)
            {
                Index = i;
                VLog.LogError("knowleagelist[i].NAME--3" + knowleagelist[i].NAME);
                txKnowlegaeName.text = knowleagelist[i].NAME;
                return;
            }
        }
    }
    #endregion
}
