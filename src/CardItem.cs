/*
 * Shows one card in CardPanel's list and routes clicks to CardDetialPanel. Init fills the labels
 * and uses the status string to choose which markers, buttons and colours are shown. Before
 * opening the detail panel, both the detail button and the use button put this row's card into
 * CardInfo.instance, which the panel reads. Rows come from a pool, so Init can run many times on
 * the same row.
 */
using UnityEngine.UI;
using UnityEngine;


public class CardItem : MonoBehaviour
{
    public Text m_FaceValue;
    public Text m_CardType;
    public GameObject CardType_Img;
    public GameObject CardType_Img2;
    public GameObject Have;
    public GameObject Over;
    public Text m_CardName;
    public Text m_UseType;
    public Text m_EndTime;
    public Button m_UseCard_BT;
    public Image Hint;
    public Button m_CardDetail;
    public Text m_CardDetail_Text;
    public GameObject Detail_img;
    public GameObject Detail_img2;
    /// <summary>
    /// Replaced on each Init; the click handlers read it when clicked, so a reused row always acts
    /// on its latest card.
    /// </summary>
    private CardInfo cardInfo;
    public CardInfo CardInfo {
        get {
            return cardInfo;
        }
    }

    // Use this for initialization
    void Start()
    {
        
        // Added once in Start rather than in Init, so reusing the row does not stack listeners on
        // the detail button.
        m_CardDetail.onClick.AddListener(()=> {
             CardInfo.instance = cardInfo;
            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI(EPanelType.CardDetialPanel, UILAYER.MID);
        });

    }


    public void Init(CardInfo info,string _status)
    {
        cardInfo = info;
        // A face value of "7" is shown as "7天".
        m_FaceValue.text = cardInfo.m_FaceValue + "天";
        if (cardInfo.m_CardType=="0") {
            m_CardType.text = "课程体验券";
        }
        m_CardName.text = cardInfo.m_CardName;
        m_EndTime.text = "有效期限：" + cardInfo.m_EndTime.Split(' ')[0];
        if (cardInfo.m_UseType == "1") {
            m_UseType.text = "使用平台：全平台";
        }
        // Clears the listener from any earlier Init first, so a row that has been reused runs
        // UseCard once per click.
        m_UseCard_BT.onClick.RemoveListener(UseCard);
        m_UseCard_BT.onClick.AddListener(UseCard);
        // "3" shows the use button, the hint and the detail button in blue. "2" shows the Have
        // marker and "1" shows the Over marker, and both grey the text and disable the detail
        // button. Any other status changes nothing, so a pooled row keeps the look from its
        // previous Init.
        switch (_status)
        {
            case "3":
                CardType_Img.SetActive(true);
                CardType_Img2.SetActive(false);
                m_UseCard_BT.gameObject.SetActive(true);
                Have.SetActive(false);
                Over.SetActive(false);
                // Only the Button component is switched, so the detail control stays visible and
                // just stops taking clicks.
                m_CardDetail.enabled = true;
                Detail_img.SetActive(true);
                Detail_img2.SetActive(false);
                Hint.gameObject.SetActive(true);
                // All of the text uses one blue for status "3"; statuses "2" and "1" use the grey
                // (140, 140, 140).
                m_CardName.color = new Color32(86, 122, 255, 255);
                m_CardType.color = new Color32(86, 122, 255, 255);
                m_UseType.color= new Color32(86, 122, 255, 255);
                m_EndTime.color= new Color32(86, 122, 255, 255);
                m_FaceValue.color= new Color32(86, 122, 255, 255);
                m_CardDetail_Text.gameObject.GetComponent<Text>().color = new Color32(86, 122, 255, 255);
                break;
            case "2":
                CardType_Img.SetActive(false);
                CardType_Img2.SetActive(true);
                Hint.gameObject.SetActive(false);
                m_UseCard_BT.gameObject.SetActive(false);
                Have.SetActive(true);
                Over.SetActive(false);
                m_CardDetail.enabled = false;
              
                Detail_img.SetActive(false);
                Detail_img2.SetActive(true);
                m_CardName.color = new Color32(140, 140, 140, 255);
                m_FaceValue.color = new Color32(140, 140, 140, 255);
                m_CardType.color = new Color32(140, 140, 140, 255);
                m_UseType.color = new Color32(140, 140, 140, 255);
                m_EndTime.color = new Color32(140, 140, 140, 255);
                m_CardDetail_Text.gameObject.GetComponent<Text>().color = new Color32(140, 140, 140, 255);
                break;
            case "1":
                CardType_Img.SetActive(false);
                CardType_Img2.SetActive(true);
                Hint.gameObject.SetActive(false);
                m_UseCard_BT.gameObject.SetActive(false);
                m_CardDetail.enabled = false;
               
                Have.SetActive(false);
                Over.SetActive(true);
                Detail_img.SetActive(false);
                Detail_img2.SetActive(true);
                m_CardName.color = new Color32(140, 140, 140, 255);
                m_FaceValue.color = new Color32(140, 140, 140, 255);
                m_CardType.color = new Color32(140, 140, 140, 255);
                m_UseType.color = new Color32(140, 140, 140, 255);
                m_EndTime.color = new Color32(140, 140, 140, 255);
                m_CardDetail_Text.gameObject.GetComponent<Text>().color = new Color32(140, 140, 140, 255);
                break;

            default:
                break;

        }
    }




    /// <summary>
    /// Opens the detail panel only for card type "1", after setting CardInfo.instance; other types
    /// only log an error.
    /// </summary>
    private void UseCard()
    {
        if (cardInfo.m_CardType == "1")
        {
            CardInfo.instance = cardInfo;
            MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI(EPanelType.CardDetialPanel, UILAYER.MID);
        }
        else 
        
        {
            Debug.LogError("目前只能使用体验券");
         }
        
    }

    /// <summary>
    /// Logs the response and logs an error on a nonzero code; nothing else is done with the data.
    /// </summary>
    private void ResolverAllOrder(LitJson.JsonData json)
    {
        Debug.Log(json.ToJson());
        if ((int.Parse(json["code"].ToString()) != 0))
        {
            Debug.LogError("ResolverAllOrder Error!");
            return;
        }


    }
}
