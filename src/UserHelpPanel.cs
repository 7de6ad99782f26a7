/*
 * A help screen with four topic buttons. Each topic opens its own sub-panel, shows the top bar
 * titled with the button's label, and records the visit through DataRecordPoint. Back either
 * closes the open topic or, when none is open, pushes "UserPanel" through UIMgr. Start registers
 * every handler and then hides all topics and the top bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserHelpPanel : BasePanel
{
    public Button btnBack;
  
    public Button btnPay;
    public Button btnID;
    public Button btnFunction;
    public Button btnRest;

    public GameObject payPanel;
    public GameObject idPanel;
    public GameObject functionPanel;
    public GameObject restPanel;


    public GameObject top;
    /// <summary>
    /// Taken in Start from the first Text component found under top. The topic handlers use it for
    /// the title.
    /// </summary>
    Text topTitle;

    protected override void Start()
    {
        base.Start();
        topTitle = top.GetComponentInChildren<Text>();

        //返回按钮
        btnBack.onClick.AddListener(() =>
        {
            // The top bar's visibility marks an open topic, because every topic button activates
            // it and InitUserHelpPanel hides it.
            if (top.activeSelf)
            {
                InitUserHelpPanel();
            }
            else
            {
                MonoSingleton<UIMgr>.GetInst().PushPanel("UserPanel", false);
            }
           
        });

        //支付问题
        btnPay.onClick.AddListener(() =>
        {
            payPanel.SetActive(true);
            top.SetActive(true);
            // The title copies the clicked button's own label, so changing that label changes the
            // title as well.
            topTitle.text = btnPay.GetComponentInChildren<Text>().text;
            // The record uses the help page type plus the topic name. The other three topic
            // handlers repeat this pattern with their own panel, label and name.
            Singleton<DataRecordPoint>.GetInst().StartRecord(eDataRecordPageType.帮助界面, "支付问题", -1, false, false);
        });

        //账号相关
        btnID.onClick.AddListener(() =>
        {
            idPanel.SetActive(true);
            top.SetActive(true);
            topTitle.text = btnID.GetComponentInChildren<Text>().text;
            Singleton<DataRecordPoint>.GetInst().StartRecord(eDataRecordPageType.帮助界面, "账号相关", -1, false, false);
        });


        //功能使用
        btnFunction.onClick.AddListener(() =>
        {
            functionPanel.SetActive(true);
            top.SetActive(true);
            topTitle.text = btnFunction.GetComponentInChildren<Text>().text;
            Singleton<DataRecordPoint>.GetInst().StartRecord(eDataRecordPageType.帮助界面, "功能使用", -1, false, false);
        });


        //其他
        btnRest.onClick.AddListener(() =>
        {
            restPanel.SetActive(true);
            top.SetActive(true);
            topTitle.text = btnRest.GetComponentInChildren<Text>().text;
            Singleton<DataRecordPoint>.GetInst().StartRecord(eDataRecordPageType.帮助界面, "其他", -1, false, false);
        });

        //初始化
        InitUserHelpPanel();
    }

  
 

    /// <summary>
    /// Returns the screen to its topic list by hiding all four sub-panels and the top bar. Back
    /// relies on this state being reached.
    /// </summary>
    private void InitUserHelpPanel()
    {
        payPanel.SetActive(false);
        idPanel.SetActive(false);
        functionPanel.SetActive(false);
        restPanel.SetActive(false);
        top.SetActive(false);
    }

   
}
