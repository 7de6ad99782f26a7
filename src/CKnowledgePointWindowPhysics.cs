/*
 * Drives a knowledge-point playback window. Previous and next step through an ascending list of
 * registered event ids with wraparound, and each step, like the play and sound buttons, hands off
 * to PhysicsKnowledgeManager. AddEventData fills the list and ClearEventsForPhysics empties it;
 * the two Set...Active methods keep the player background visible while any control shows.
 * Background and nav panels that start active are shown or hidden by event 3080 from EventMgr,
 * subscribed in Awake and removed in OnDestroy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;

public class CKnowledgePointWindowPhysics : MonoBehaviour
{

    public Button preBtn;
    public Button nextBtn;
    public Button playBtn;
    public Button soundBtn;
    public Text blackboardText;
    public Image playerBg;
    public GameObject goBg;
    public GameObject goNavWidget;
    bool goBgIsActived;
    bool goNavWidgetIsActived;
    /// <summary>
    /// Position the blackboard text is moved back to each time SetBlackBoardText replaces its
    /// content.
    /// </summary>
    Vector3 textInitPos = new Vector3(155.7f, 73.7f, 0);
    //当前执行的事件种类
    public int curEveIndex = -1;

    private List<int> sortIdList = new List<int>();
    public int lastIndex = -1;
    private void Awake()
    {
        ClearEventsForPhysics();
        goBgIsActived = goBg.activeSelf;
        goNavWidgetIsActived = goNavWidget.activeSelf;

        // Only panels active at Awake are later toggled by ShowQABg; if neither was active, no
        // listener is added, and OnDestroy checks the same flags so removal matches.
        if (goBgIsActived || goNavWidgetIsActived)
        {
            Singleton<EventMgr>.GetInst().AddEventListener<bool>(3080, ShowQABg);
        }
    }

    void OnDestroy()
    {
        if(goBgIsActived  || goNavWidgetIsActived)
        {
            Singleton<EventMgr>.GetInst().RemoveEventListener<bool>(3080, ShowQABg);
        }

    }

    void ShowQABg(bool b)
    {
  
            if(goBgIsActived)
            {
                goBg.SetActive(b);
            }

            if(goNavWidgetIsActived)
            {
                goNavWidget.SetActive(b);
            }
       
    }

    void Start()
    {
        // Awake's ClearEventsForPhysics set this to 0; starting at -1 makes the first Next land on
        // index 0.
        curEveIndex = -1;

        preBtn.onClick.AddListener(() =>
        {
            PreBtnClick();
        });

        nextBtn.onClick.AddListener(() =>
        {
            NextBtnClick();
        });

        playBtn.onClick.AddListener(() =>
        {
            PlayBtnClick();
        });

        soundBtn.onClick.AddListener(() =>
        {
            SoundBtnClick();
        });

        BRBtn.onClick.AddListener(() =>
        {
            BRBtnClick();
        });
    }


    void AddKnowleageWindow()
    {
        GameObject go = Instantiate(Resources.Load("UI/KnowleageWindow") as GameObject, transform);
        go.name = "KnowleageWindow";
    }

    /// <summary>
    /// 初始化天空盒、雾效、灯光
    /// </summary>
    void InitUIForPhysics()
    {
        // These are global render and quality settings, so they apply to the whole scene; the fog
        // color divides 0-255 channels into the 0-1 range.
        RenderSettings.skybox = Resources.Load("Skys/SkyPhysics") as Material;
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(139 / 255f, 170 / 255f, 214 / 255f, 1f);
        QualitySettings.pixelLightCount = 50;
        RenderSettings.ambientIntensity = 0.23f;

    }

    public void NextBtnClick()
    {
 
        lastIndex = curEveIndex;
        // Wraps to the first id: with three ids, index 2 becomes 3 and then 0. With an empty list
        // the index stays 0.
        curEveIndex++;
        if (curEveIndex >= sortIdList.Count)
        {
            curEveIndex = 0;
        }
        PhysicsKnowledgeManager.instance.PlayNextBtnClick();
        SoundBtnClick();
    }
    /// <summary>
    /// 上一个按钮点击事件
    /// </summary>
    public void PreBtnClick()
    {
        // Wraps to the last id: index 0 becomes 2 for three ids, or -1 for an empty list.
        // lastIndex is updated only by NextBtnClick.
        curEveIndex--;
        if (curEveIndex < 0)
        {
            curEveIndex = sortIdList.Count - 1;
        }
        PhysicsKnowledgeManager.instance.PlayPreBtnClick(); 
        SoundBtnClick();
    }

    /// <summary>
    /// 播放按钮点击事件
    /// </summary>
    public void PlayBtnClick()
    {

        PhysicsKnowledgeManager.instance.PlayBtnClick();
    }

    /// <summary>
    /// 排定绑定事件的ListID
    /// </summary>
    public void AddEventData(int id)
    {
        // Id 0 and repeats are ignored, and the list is re-sorted on every call, so adding 7, 2, 7
        // leaves [2, 7] and indexes follow ascending id order.
        if (id != 0)
        {
            if (!CheckIdIsHave(id))
            {
                sortIdList.Add(id);
            }

        }
        sortIdList.Sort();
    }

    bool CheckIdIsHave(int id)
    {
        bool isHave = false;
        for (int i = 0; i < sortIdList.Count; i++)
        {
            if (sortIdList[i] == id)
            {
                isHave = true;
                break;
            }
        }
        return isHave;
    }
    /// <summary>
    /// 物理知识点播放清除绑定数据
    /// </summary>
    public void ClearEventsForPhysics()
    {
        curEveIndex = 0;
        if (sortIdList != null && sortIdList.Count > 0)
        {
            sortIdList.Clear();
        }

    }
    /// <summary>
    /// 设置中间按钮是否显示
    /// </summary>
    public void SetPlayBtnActive(bool b)
    {
        if (playBtn.gameObject.activeSelf != b)
            playBtn.gameObject.SetActive(b);
        if (b)
        {
            if (!playerBg.gameObject.activeSelf)
                playerBg.gameObject.SetActive(true);
        }
        else
        {
            // The background is hidden only if the next button is hidden too, so it stays up while
            // any control is visible.
            if (!nextBtn.gameObject.activeSelf)
                playerBg.gameObject.SetActive(false);
        }
    }


    int nBRBtn = 0;
    public Button BRBtn;
    public NavWidgetPhysics navWidgetPhysics;
    public void BRBtnClick()
    {
        // Alternates the value passed to HandleRight_. The first click sends 0, which places the
        // right panel at x -50; the next sends 1, which returns it to its initial position.
        if (nBRBtn == 0)
        {
            navWidgetPhysics.HandleRight_(nBRBtn);
            nBRBtn = 1;
        }
        else
        {
            navWidgetPhysics.HandleRight_(nBRBtn);
            nBRBtn = 0;
        }

    }

    public void SetBlackBoardText(string str)
    {
        // The leading dashes use a fully transparent color, so they take up room and indent the
        // first line without showing.
        blackboardText.text = "<color=#FFFFFF00>----</color>" + str;
        blackboardText.transform.localPosition = textInitPos;

        if (gameObject.transform.Find("NavWidget") != null && gameObject.transform.Find("NavWidget").GetComponent<NavWidgetPhysics>() != null)
            gameObject.transform.Find("NavWidget").GetComponent<NavWidgetPhysics>().HandleRight(0, new Vector3(-50f, 0f, 0f), new Vector2(Screen.width - 20, 100f));
    }

    /// <summary>
    /// 设置上一步下一步按钮是否显示
    /// </summary>
    public void SetLeftAndRightActive(bool isB)
    {
        nextBtn.gameObject.SetActive(isB);
        preBtn.gameObject.SetActive(isB);

        if (isB)
        {
            if (!playerBg.gameObject.activeSelf)
                playerBg.gameObject.SetActive(true);
        }
        else
        {
            if (!playBtn.gameObject.activeSelf)
                playerBg.gameObject.SetActive(false);
        }
    }

    public void SoundBtnClick()
    {
        PhysicsKnowledgeManager.instance.PlayAudioBySoundBtn();

    }
}
