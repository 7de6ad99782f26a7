/*
 * Drives a toolbar panel. Start wires each button to a handler and hides the share buttons and the
 * message panel; after that, clicks change local UI state and push changes to shared managers. The
 * sound toggle writes the flag in CUserInfoManager and broadcasts a sync event. Lock and unlock
 * swap which of two buttons is visible and set m_state on every CUIHoverMoveTarget on one object.
 * For favourites, InitShareWidget sets isCollect, which Collect reads to choose between add and
 * cancel; the HTTP callbacks change it only when the reply code is 0.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShareWidget : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IEventSystemHandler
{
    public Button btnVoice;//声音按钮
    public Button btnCopy;//复制按钮
    public Button btnShare;//share
    public Button btnCollect;//收藏按钮
    public Button btnPen;
    public Button btnLock;
    public Button btnUnLock;
    public Sprite colseVoiceSpr;//关闭声音状态图片
    public Sprite openVoiceSpr;//开启声音状态图片

    public Image voiceImg;
    public LoadError loadError;
    /// <summary>
    /// Whether the current page is treated as a favourite; false until InitShareWidget sets it, so
    /// a first Collect without it always sends an add request.
    /// </summary>
    private bool isCollect;
    /// <summary>
    /// The pen button shows m_Painting after UsePen opens the paint window and m_Paint after
    /// ClosePen.
    /// </summary>
    public Sprite m_Painting;
    public Sprite m_Paint;

    /// <summary>
    /// Every CUIHoverMoveTarget component on this object gets its m_state set by NavLock (true) and
    /// NavUnLock (false).
    /// </summary>
    public GameObject m_UIHoverMoveTarget;

    #region 分享Wdiget
    public Button btnQQShare;
    public Button btnWXShare;
    public Image WXerweima;
    public Image collectImg;//收藏状态图片
    public Sprite collectSprite;//收藏或取消收藏时的组件图片
    public Sprite unCollectSprite;
    private bool isOn = true;//点击显示QQ分享头像 还是 隐藏QQ分享头像
    #endregion

    //一系列按钮的功能方法
    void Start()
    {
        //初始化控件
        voiceImg.sprite = CUserInfoManager.instance.IsOpenVoice ? openVoiceSpr : colseVoiceSpr;

        //添加点击事件
        btnVoice.onClick.AddListener(() => VoiceController());
        btnCopy.onClick.AddListener(() => CopyLink());
        btnShare.onClick.AddListener(() => Share());
        // The lock buttons are optional and checked for null here; the panel starts in the
        // unlocked look, with btnLock hidden and btnUnLock shown.
        if (btnLock)
        {
            btnLock.onClick.AddListener(() => NavLock());
            btnLock.gameObject.SetActive(false);
        }

        if (btnUnLock)
        {
            btnUnLock.onClick.AddListener(() => NavUnLock());
            btnUnLock.gameObject.SetActive(true);
        }

        if (btnPen != null)
        {
            btnPen.onClick.AddListener(UsePen);

        }

        btnCollect.onClick.AddListener(() => Collect());


        //注册分享点击事件
        btnQQShare.onClick.AddListener(() => QQShare());
        btnWXShare.onClick.AddListener(() => WXShare());

        //初始化
        btnWXShare.gameObject.SetActive(false);
        btnQQShare.gameObject.SetActive(false);
        WXerweima.gameObject.SetActive(false);
        loadError.gameObject.SetActive(false);
        AddEventListen();
    }

    private void AddEventListen()
    {
        if (btnPen != null)
            EventManager.instance.getSyncListenEventManager.AddListener((int)(enSyncEventKey.ON_CLOSE_PEN), new UserInfoChangeDelegate(ClosePen), false);

        if (btnLock != null)
            EventManager.instance.getSyncListenEventManager.AddListener((int)(enSyncEventKey.ON_OPEN_NAV), new UserInfoChangeDelegate(NavUnLock), false);
    }

    private void OnDestroy()
    {
        if (btnPen != null)
            EventManager.instance.getSyncListenEventManager.RemoveListener((int)(enSyncEventKey.ON_CLOSE_PEN), new UserInfoChangeDelegate(ClosePen));

        if (btnLock != null)
            EventManager.instance.getSyncListenEventManager.RemoveListener((int)(enSyncEventKey.ON_OPEN_NAV), new UserInfoChangeDelegate(NavUnLock));
    }

    //初始化ShareWidget
    public void InitShareWidget(bool value)
    {
        //初始化加载状态
        loadError.gameObject.SetActive(false);
        //初始化收藏状态
        this.isCollect = value;
        // Only the sprite and flag are synced here; no request is sent, so the caller must pass
        // the favourite state it already knows.
        collectImg.sprite = (value) ?collectSprite:unCollectSprite;

    }

    //进入点击事件显示
    public void OnPointerEnter(PointerEventData eventData)
    {
        GameObject currGo = eventData.pointerCurrentRaycast.gameObject;
        // Only a hit on the share button itself reveals the two share buttons; entering elsewhere
        // on the panel shows nothing.
        if (currGo == btnShare.gameObject)
        {
            btnWXShare.gameObject.SetActive(true);
            btnQQShare.gameObject.SetActive(true);
        }
    }

    //退出点击事件隐藏
    public void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the panel hides both share buttons and the WXerweima image whatever state
        // Share's toggle is in.
        btnWXShare.gameObject.SetActive(false);
        btnQQShare.gameObject.SetActive(false);
        WXerweima.gameObject.SetActive(false);
    }


    private void UsePen()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("PaintWindow", UILAYER.TOP);
        if (btnPen != null && m_Painting != null)
        {
            btnPen.GetComponent<Image>().sprite = m_Painting;

        }
    }

    private void ClosePen()
    {
        if (btnPen != null && m_Painting != null)
        {
            btnPen.GetComponent<Image>().sprite = m_Paint;
        }
    }

    private void NavLock()
    {
        btnLock.gameObject.SetActive(false);
        btnUnLock.gameObject.SetActive(true);
        // GetComponents returns every CUIHoverMoveTarget on the object, so all of them are
        // switched together; with none, nothing changes apart from the button swap.
        if (m_UIHoverMoveTarget.GetComponents<CUIHoverMoveTarget>().Length > 0)
        {
            CUIHoverMoveTarget[] uimoves = m_UIHoverMoveTarget.GetComponents<CUIHoverMoveTarget>();
            for (int i = 0; i < uimoves.Length; i++)
                uimoves[i].m_state = true;
        }
    }

    private void NavUnLock()
    {
        // Mirrors NavLock: btnLock becomes visible again and every CUIHoverMoveTarget gets m_state
        // false.
        btnLock.gameObject.SetActive(true);
        btnUnLock.gameObject.SetActive(false);
        if (m_UIHoverMoveTarget.GetComponents<CUIHoverMoveTarget>().Length > 0)
        {
            CUIHoverMoveTarget[] uimoves = m_UIHoverMoveTarget.GetComponents<CUIHoverMoveTarget>();
            for (int i = 0; i < uimoves.Length; i++)
                uimoves[i].m_state = false;
        }
    }


    //控制声音方法
    private void VoiceController()
    {
        // The stored flag is the source of truth: it is read, inverted, shown on voiceImg, then
        // written back before listeners are notified, so they see the new value.
        bool isVoice = CUserInfoManager.instance.IsOpenVoice;
        isVoice = !isVoice;
        voiceImg.sprite = (isVoice == true) ? openVoiceSpr : colseVoiceSpr;
        CUserInfoManager.instance.IsOpenVoice = isVoice;

        //发事件
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)(enSyncEventKey.UI_SOUND_VOICEN_NOTE));

        //关闭热区和气泡声音
        MusicControlor.AllStop(0f);
    }


    #region 复制按钮方法
    private void CopyLink()
    {
        Debug.Log("---->copy");
    }
    #endregion


    #region 分享功能按钮点击方法
    private void Share()
    {
        Debug.Log("---->share");
        // isOn starts true, so the first click shows both share buttons and sets isOn false; the
        // second click hides them and sets it back to true, alternating from then on.
        btnQQShare.gameObject.SetActive(isOn);
        btnWXShare.gameObject.SetActive(isOn);
        //轮流取反
        isOn = !isOn;
    }
    private void QQShare()
    {
        Application.OpenURL("http://sns.qzone.qq.com/cgi-bin/qzshare/cgi_qzshare_onekey?url=http://www.starlight-edu.example/news/post-128.html&title=星光教育"+
                            "&desc=【星光学苑】https://shop.example/item/10001 点击链接，再选择浏览器打开查看" +
                            "&summary=星光学苑" +
                            "&site={{SOURCE}}&pics=http://resource.starlight-edu.example/package/logo/logo48x48.png");
    }

    private void WXShare()
    {
        Application.OpenURL("http://connect.qq.com/widget/shareqq/index.html?url=http://www.starlight-edu.example/news/post-128.html&title=星光教育&title=星光教育"+
                            "&source={{SOURCE}}" +
                            "&desc=【星光学苑】https://shop.example/item/10001 点击链接，再选择浏览器打开查看"+
                            "&pics=http://resource.starlight-edu.example/package/logo/logo48x48.png&summary=星光学苑");
    }
    #endregion


    #region 收藏按钮方法
    private void Collect()
    {
        Debug.Log("------------>" + CUserInfoManager.instance.m_CurrKID);
        // Chooses the request from local state: not a favourite sends an add, a favourite sends a
        // cancel, both keyed by m_CurrKID as a string.
        if (!isCollect)
            Singleton<PostMgr>.GetInst().AddBookNodeToMyFavorList(CUserInfoManager.instance.m_CurrKID.ToString(), ResolverJsonCollect);
        else
            Singleton<PostMgr>.GetInst().CancelFavorList(CUserInfoManager.instance.m_CurrKID.ToString(), ResolverJsonUnCollect);
    }

    private void ResolverJsonCollect(LitJson.JsonData jsonData)
    {
        // The reply's "code" field is read as text and parsed; 0 means success, and any other
        // number leaves isCollect and the sprite as they were.
        int resultValue = Int32.Parse(jsonData["code"].ToString());
        if (resultValue == 0)//收藏成功
        {
            collectImg.sprite = collectSprite;
            isCollect = true;
            //显示提示UI
            loadError.gameObject.SetActive(true);
            // Success and failure both reuse loadError to show a message; only the text passed to
            // Init differs.
            loadError.Init("已收藏");
        }
        else   //收藏失败
        {
            //显示错误UI
            loadError.gameObject.SetActive(true);
            loadError.Init("收藏失败~请重试");
        }

    }
    private void ResolverJsonUnCollect(LitJson.JsonData jsonData)
    {

        // Same handling as ResolverJsonCollect: code 0 clears the favourite state and sprite, and
        // any other code only shows the retry message.
        int resultValue = Int32.Parse(jsonData["code"].ToString());
        if (resultValue == 0) //取消收藏成功
        {
            collectImg.sprite = unCollectSprite;
            isCollect = false;
            //显示提示UI
            loadError.gameObject.SetActive(true);
            loadError.Init("已取消收藏");
        }
        else//取消收藏失败
        {
            //显示错误UI
            loadError.gameObject.SetActive(true);
            loadError.Init("取消收藏失败~请重试");
        }
    }
    #endregion
}
