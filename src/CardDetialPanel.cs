/*
 * Shows one card's details and the courses it can be used on, then submits the courses that were
 * picked. Everything depends on CardInfo.instance: CardItem sets it before this panel opens, Awake
 * requests the courses for its m_CardId, and OnEnter fills the labels from it. ResolverAllOrder
 * keeps only the courses listed for the current platform and shows them with pooled CardBookItem
 * rows. The send button maps the positions in index to BookIds and calls UseCard. On success
 * SendOver returns to CardPanel and raises Card_Order_OVER so that panel reloads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;

public class CardDetialPanel:BasePanel {


    public Button Btn_Retrun;
    public RectTransform m_CardBookItemContainer;
    public GameObject m_Show_Hidden;
    public Button m_UseCard_BT;
    public Button send_m_UseCard_BT;




    public GameObject m_ChooseBook;
    public CardBookItem m_CardBookItem;

    public Transform m_CardBookItemPool;
    ObjectPoolSystem.CObjectPoolManager<CardBookItem> CardBookItemPool;
    private List<Toggle> ToggleList;
    public Text m_FaceValue;
    public Text m_ChooseBook_FaceValue;
    public Text m_CardType;
    public Text m_CardName;
    public Text m_UseType;
    public Text m_EndTime;
    public Text m_Content;
    public Image Hint;

    private CardInfo cardInfo;



    /// <summary>
    /// After filtering, entry i here is shown by the row at position i in CardBookItemList, and
    /// Init receives that same i.
    /// </summary>
    public List<CardBookInfo> cardDetialInfo_List=new List<CardBookInfo>();
    List<CardBookItem> CardBookItemList = new List<CardBookItem>();

    public CardInfo CardInfo {
        get {
            return cardInfo;
        }
    }

    /// <summary>
    /// Positions into CardBookItemList; the send button turns each one into that row's BookId.
    /// </summary>
    public List<int> index=new List<int>();


    protected override void Awake()
    {


        // CardInfo.instance must already be set when this runs; a null m_CardId is sent as an
        // empty string.
        Singleton<PostMgr>.GetInst().GetHavingBook(CardInfo.instance.m_CardId ?? "",ResolverAllOrder);
       

        CardBookItemPool = new ObjectPoolSystem.CObjectPoolManager<CardBookItem>();
        CardBookItemPool.InitUIPool(m_CardBookItem, 10, 20, m_CardBookItemPool.gameObject, "CardBookItem");


        // Pushes CardPanel first and then closes this panel on the mid layer.
        Btn_Retrun.onClick.AddListener(()=> { MonoSingleton<UIMgr>.GetInst().PushPanel(EPanelType.CardPanel);MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI(EPanelType.CardDetialPanel, UILAYER.MID); });
        ToggleList = new List<Toggle>(transform.GetComponentsInChildren<Toggle>());
        
        m_Show_Hidden.GetComponent<Button>().onClick.AddListener(HiddenBook);
        
        m_UseCard_BT.onClick.AddListener(ShowBook);

        send_m_UseCard_BT.onClick.AddListener(()=>{
            List<string> String_List = new List<string>();
            foreach (var item in index) {
                String_List.Add(CardBookItemList[item].cardBookInfo.BookId);
            }
            // Android and iPhone both send 3 and the Windows editor sends 2; any other platform
            // keeps -1.
            int platformType=-1;
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    platformType = 3;
                    break;
                case RuntimePlatform.IPhonePlayer:
                    platformType = 3;
                    break;
                case RuntimePlatform.WindowsEditor:
                    platformType = 2;
                    break;
            }
            Singleton<PostMgr>.GetInst().UseCard(cardInfo.Id,String_List, platformType, SendOver);

            
        });
    }
     /// <summary>
     /// Both outcomes show the server message. A nonzero code leaves the panel open. A zero code
     /// pushes CardPanel, raises Card_Order_OVER so CardPanel reloads its list, and then closes
     /// this panel.
     /// </summary>
     void SendOver(JsonData json){
        Debug.LogError(json.ToJson());
        if ((int.Parse(json["code"].ToString()) != 0))
        {
            MonoSingleton<CommonTips>.GetInst().ShowTips(json["message"].ToString(), true);
            Debug.LogError("ResolverAllOrder Error!");
            return;
        }
        else
        {      
            MonoSingleton<CommonTips>.GetInst().ShowTips(json["message"].ToString(), true);
            MonoSingleton<UIMgr>.GetInst().PushPanel(EPanelType.CardPanel);
            Singleton<EventMgr>.GetInst().EventTrigger((int)EventEnum.Card_Order_OVER);
            MonoSingleton<UIMgr>.GetInst().CloseTopOrMidUI(EPanelType.CardDetialPanel, UILAYER.MID);

           
        }

    }

    public override void OnEnter()
    {
        // Keeps the card on the panel so the send button can still read its Id after
        // CardInfo.instance is replaced.
        cardInfo = CardInfo.instance;
        m_Content.text = CardInfo.instance.m_Content;
        m_FaceValue.text = CardInfo.instance.m_FaceValue + "天";
        m_ChooseBook_FaceValue.text = "当前体验券："+CardInfo.instance.m_FaceValue + "天体验券";
        // The card type label is set only for type "0"; any other type keeps whatever text the
        // label already has.
        if (CardInfo.instance.m_CardType == "0")
        {
            m_CardType.text = "课程体验券";
        }
        m_CardName.text = CardInfo.instance.m_CardName;
        // Keeps only the text before the first space, so "X Y" becomes "X"; text with no space is
        // kept whole.
        m_EndTime.text = "有效期限：" + CardInfo.instance.m_EndTime.Split(' ')[0];
        if (CardInfo.instance.m_UseType == "1")
        {
            m_UseType.text = "使用平台：全平台";
        }


    }
    /// <summary>
    /// The course chooser and the m_Show_Hidden overlay are always shown or hidden together, and a
    /// click on the overlay closes both.
    /// </summary>
    public void HiddenBook() {
        m_ChooseBook.SetActive(false);
        m_Show_Hidden.SetActive(false);
    }
    public void ShowBook() {
        m_ChooseBook.SetActive(true);
        m_Show_Hidden.SetActive(true);
    }

    private void ResolverAllOrder(JsonData json)
    {
        Debug.LogError(json.ToJson());
        // int.Parse throws if "code" is not an integer string.
        if ((int.Parse(json["code"].ToString()) != 0))
        {
            MonoSingleton<CommonTips>.GetInst().ShowTips(json["message"].ToString(), true);
            Debug.LogError("ResolverAllOrder Error!");
            return;
        }


        int temp = json["data"].Count;

        // An empty result returns before Clear, so the existing list and rows are kept.
        if (temp <= 0)
        {
            Debug.Log("has no order");
            return;
        }

        cardDetialInfo_List.Clear();
        for (int i=0;i<temp;i++)
        {
            CardBookInfo cardBookInfo = CStringExt.GetHavingBook(json["data"][i]);
            cardDetialInfo_List.Add(cardBookInfo);


        }


        for (int i=0;i<cardDetialInfo_List.Count;i++)
        {
            // A course stays listed only where its platform list names this platform; removing
            // while indexing by i shifts later entries down one place, so position i is checked again.
            if (!cardDetialInfo_List[i].Platform.Contains(Singleton<PostMgr>.GetInst().GetPlatformType))
            {
                cardDetialInfo_List.RemoveAt(i);
                i--;
                continue;
            }


            // SetParent with false lets the row take the container's layout instead of keeping its
            // world position, and the scale is reset to 1.
            CardBookItem cardBookItem = CardBookItemPool.Allocate();
            cardBookItem.transform.SetParent(m_CardBookItemContainer, false);
            cardBookItem.transform.localScale=Vector3.one;
            cardBookItem.Init(cardDetialInfo_List[i],i);


            CardBookItemList.Add(cardBookItem);
        }

    }

}
