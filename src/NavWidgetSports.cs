/*
 * Holds the top, left and right panels of a lesson screen, plus the back, previous and next
 * buttons. Panels are placed directly at fixed local positions, with no tween: type 0 puts a panel
 * at its shown spot and type 1 returns it to its stored starting spot. Button clicks are forwarded
 * to a NavWidget component on the same GameObject, which does the actual navigation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NavWidgetSports : MonoBehaviour
{
    public GameObject topWidget;
    public GameObject leftWidget;
    public GameObject rightWidget;

    [SerializeField]
    private GameObject topPoint;
    [SerializeField]
    private GameObject leftPoint;
    [SerializeField]
    private GameObject rightPoint;

    [SerializeField]
    private GameObject rightPoint2;
    public Button backBtn;
    public Button preBtn;
    public Button nextBtn;
    public Text blackboradLabel;

    private float moveTime = 0.3f;

    /// <summary>
    /// These are the starting local positions that type 1 restores. ResetAllWidget also uses the
    /// left and top ones.
    /// </summary>
    private Vector3 initRightPos = new Vector3(440f, 0f, 0f);
    private Vector3 initLeftPos = new Vector3(-370f,0f,0f);
    private Vector3 initTopPos = new Vector3(0f,60f,0f);

    private float offsetNum = 50f;

    private Tweener rightTweener;
    private Tweener leftTweener;
    private Tweener topTweener;
    void Start()
    {
        backBtn.onClick.AddListener(() => { BackBtnClick(); });
        preBtn.onClick.AddListener(() => { PreBtnClick();});
        nextBtn.onClick.AddListener(() => { NextBtnClick();});
    }

    //顶部
    public void HandleTop(int type, Vector3 pos,Vector2 mousePos)
    {
        HandleTop_(type);
    }
    //左侧
    public void HandleLeft(int type, Vector3 pos, Vector2 mousePos)
    {
        HandleLeft_(type);
    }
    //右侧
    public void HandleRight(int type, Vector3 pos, Vector2 mousePos)
    {
        HandleRight_(type);
    }
    //顶部显示隐藏
    public void HandleTop_(int type)
    {
        // Only 0 and 1 are handled, and any other value leaves the panel where it is. The left and
        // right handlers below follow the same rule.
        if (type == 0)
        {
            topWidget.transform.localPosition = new Vector3(0f, -40f, 0f);
        }
        else if (type == 1)
        {
            topWidget.transform.localPosition = initTopPos;
        }
    }


    //左侧显示隐藏
    public void HandleLeft_(int type)
    {
        if (type == 0)
        {
            leftWidget.transform.localPosition = new Vector3(150f, 0f, 0f);
        }
        else if (type == 1)
        {
            leftWidget.transform.localPosition = initLeftPos;
        }
    }


    //右侧显示隐藏
    public void HandleRight_(int type)
    {
        if (type == 0)
        {
            rightWidget.transform.localPosition = new Vector3(-50f,0f,0f);
        }
        else if (type == 1)
        {
            rightWidget.transform.localPosition = initRightPos;
        }
    }


    //返回书架
    public void BackBtnClick()
    {
        // If no NavWidget is on this GameObject, the click does nothing. When one is present, it
        // is looked up a second time for the call.
        if(gameObject.GetComponent<NavWidget>() != null)
        {
            gameObject.GetComponent<NavWidget>().BackBtnClick();
        }
    }
    //上一节
    public void PreBtnClick()
    {
        if (gameObject.GetComponent<NavWidget>() != null)
        {
            gameObject.GetComponent<NavWidget>().PreSportsBtnClick();
        }
    }

    //下一节
    public void NextBtnClick()
    {
        if (gameObject.GetComponent<NavWidget>() != null)
        {
            gameObject.GetComponent<NavWidget>().NextSportsBtnClick();
        }
    }
    //设置节目名称
    public void SetblackBoardLabel(string name)
    {
        // This throws if blackboradLabel is not assigned in the Inspector.
        blackboradLabel.text = name;
    }


    public void InitRight()
    {
    }


    public void ResetAllWidget()
    {
        // Only the left and top panels are reset, and the right panel keeps its current position.
        leftWidget.transform.localPosition = initLeftPos;
        topWidget.transform.localPosition = initTopPos;
    }
}
