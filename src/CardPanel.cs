/*
 * Lists the user's cards for the selected tab, using pooled CardItem rows. The three toggles map
 * to the status codes "3", "2" and "1". Each tab change, and each Card_Order_OVER event, frees the
 * current rows and requests the cards again. A serial number drops responses to any request that a
 * newer one has replaced. The event listener is added in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Collections.Generic;


public class CardPanel : BasePanel
{
    public Button m_Btn_Retrun;


    public RectTransform m_CardItemContainer;
    public CardItem m_CardItem;

    public Transform m_CardItemPool;
    ObjectPoolSystem.CObjectPoolManager<CardItem> CardItemPool;
    private List<Toggle> ToggleList;


    List<CardInfo> cardInfoList = new List<CardInfo>();
    List<CardItem> CardItemList = new List<CardItem>();

    #region Unity_Callback

    protected override void Awake()
    {
        base.Awake();
        Singleton<EventMgr>.GetInst().AddEventListener((int)EventEnum.Card_Order_OVER, InitTotalOrderItems);
        ToggleList = new List<Toggle>(transform.GetComponentsInChildren<Toggle>());
        // The toggle named "Not" starts on and the others start off; this happens before the
        // listeners are added, so no tab change runs during setup.
        foreach (var item in ToggleList)
        {
            if (item.name.Equals("Not"))
            {
                item.isOn = true;
            }
            else
            {
                item.isOn = false;
            }
                

            // Only a toggle turning on does anything, and its name is looked up to find its
            // position in ToggleList.
            item.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn && isToggleValid)
                    TabMenuOnChange(GetTabIndex(item.name));
            });
        }
        CardItemPool = new ObjectPoolSystem.CObjectPoolManager<CardItem>();
        CardItemPool.InitUIPool(m_CardItem, 10, 20, m_CardItemPool.gameObject, "CardItem");
        // Each request captures its own serial. For example, Awake sends request 1 and a tab click
        // sends request 2; if reply 1 arrives afterwards, 1 != 2 and the reply is ignored.
        int firstSerial = ++requestSerial;
        Singleton<PostMgr>.GetInst().GetUserCard(status, json => { if (firstSerial == requestSerial) ResolverAllOrder(json); });
        m_Btn_Retrun.onClick.AddListener(()=> { MonoSingleton<UIMgr>.GetInst().PushPanel(EPanelType.UserPanel); Singleton<EventMgr>.GetInst().EventTrigger((int)EventEnum.ToggleStatus,2); });

    }
    #endregion

    bool isToggleValid = true;
    int currentIndex = -1;
    /// <summary>
    /// Choosing the tab that is already current does nothing. Positions 0, 1 and 2 set status "3",
    /// "2" and "1"; any other position keeps the current status but still reloads.
    /// </summary>
    private void TabMenuOnChange(int index)
    {
        if (currentIndex == index)
        {
            return;
        }
        currentIndex = index;
        switch (index)
        {
            case 0:
                status = "3";
                break;
            case 1:
                status = "2";
                break;
            case 2:
                status = "1";
                break;
            default:
                break;
        }

        
        InitTotalOrderItems();
    }
    

    private string status = "3";
    private int requestSerial = 0;
    /// <summary>
    /// Returns the position of the first toggle with that name in hierarchy order, or -1 if none
    /// matches.
    /// </summary>
    private int GetTabIndex(string tabName)
    {
        int result = -1;
        for (int i = 0; i < ToggleList.Count; i++)
        {
            if (ToggleList[i].name.Equals(tabName))
            {
                result = i;
                break;
            }
        }
        return result;
    }
    private void InitTotalOrderItems()
    {

        // Every current row goes back to the pool before the new request, so an empty or failed
        // reply leaves the list empty.
        for (int i = CardItemList.Count - 1; i >= 0; i--)
        {
            CardItemPool.Free(CardItemList[i]);
        }

        CardItemList.Clear();
        int serial = ++requestSerial;
        Singleton<PostMgr>.GetInst().GetUserCard(status, json => { if (serial == requestSerial) ResolverAllOrder(json); });
    }



    private void ResolverAllOrder(LitJson.JsonData json)
    {
        Debug.Log(json.ToJson());
        if ((int.Parse(json["code"].ToString()) != 0))
        {
            Debug.LogError("ResolverAllOrder Error!");
            return;
        }


        int temp = json["data"].Count;

        if (temp <= 0)
        {
            Debug.Log("has no order");
            return;
        }

        cardInfoList.Clear();
        for (int i = 0; i < temp; i++)
        {
            CardInfo cardInfo = CStringExt.GetAllCardInfo(json["data"][i]);

            cardInfoList.Add(cardInfo);


        }
        for (int i = 0; i < cardInfoList.Count; i++)
        {
            CardItem cardItem = CardItemPool.Allocate();
            cardItem.transform.SetParent(m_CardItemContainer, false);

            // Rows get the panel's current tab status, not each card's own m_Status.
            cardItem.Init(cardInfoList[i],status);

            CardItemList.Add(cardItem);
        }

    }



    private void OnDestroy()
    {
        // Removed here so the event does not call back into a destroyed panel.
        Singleton<EventMgr>.GetInst().RemoveEventListener((int)EventEnum.Card_Order_OVER, InitTotalOrderItems);
    }


}
