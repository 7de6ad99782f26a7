/*
 * Holds the top, left and right panels of a navigation widget and places them by type: 0 moves a
 * panel to its shown position and 1 back to its initial one, set directly without animation. The
 * mask is hidden each time the object is enabled, and the back, previous and next buttons are
 * wired once in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NavWidgetPhysics : MonoBehaviour
{

    public GameObject topWidget;
    public GameObject leftWidget;
    public GameObject rightWidget;
    [SerializeField]
    GameObject topPoint;
    [SerializeField]
    GameObject leftPoint;
    [SerializeField]
    GameObject rightPoint;
    [SerializeField]
    GameObject rightPoint2;

    public Button backBtn;
    public Button preBtn;
    public Button nextBtn;

    DG.Tweening.Tweener rightTweener;
    DG.Tweening.Tweener leftTweener;
    DG.Tweening.Tweener topTweener;

    public Text blackboradLabel;
    public GameObject MaskGO;

    float moveTime = 0.3f;
    /// <summary>
    /// Positions restored by type 1 and, for the left panel, by ResetAllWidget.
    /// </summary>
    Vector3 initRightPos = new Vector3(500f, 0f, 0f);
    Vector3 initLeftPos = new Vector3(-370f, 0f, 0f);
    Vector3 initTopPos = new Vector3(0f, 100f, 0f);
    float offsetNum = 50f;
    private void OnEnable()
    {
        MaskGO.SetActive(false);
    }

    void Start()
    {
        backBtn.onClick.AddListener(() =>
        {
            BackBtnClick();
        });

        preBtn.onClick.AddListener(() =>
        {
            PreBtnClick();
        });

        nextBtn.onClick.AddListener(() =>
        {
            NextBtnClick();
        });
    }

    public void HandleTop(int type, Vector3 pos, Vector2 mousePos)
    {
        HandleTop_(type);
    }

    public void HandleLeft(int type, Vector3 pos, Vector2 mousePos)
    {
        HandleLeft_(type);
    }

    public void HandleRight(int type, Vector3 pos, Vector2 mousePos)
    {
        HandleRight_(type);
    }


    public void HandleTop_(int type)
    {

        // Type 0 puts the top panel at y -40 and type 1 at y 100; any other value leaves it where
        // it is.
        if (type==0)
        {

            topWidget.transform.localPosition = new Vector3(0f, -40f, 0f);
        }
           
        else if (type==1)
        {
            topWidget.transform.localPosition  = initTopPos ;
        }
    }
    public void HandleLeft_(int type)
    {
        
        if (type==0)
        {
            // Left panel: x 150 for type 0 and x -370 for type 1.
            leftWidget.transform.localPosition = new Vector3(150f, 0f, 0f);

        }
           
        else if (type==1)
        {
            leftWidget.transform.localPosition = initLeftPos;
            
        }
    }
    public void HandleRight_(int type)
    {
        // Called by the knowledge-point window's BR button, which alternates 0 and 1 so the right
        // panel switches between x -50 and x 500.
        if (type==0)
        {
            rightWidget.transform.localPosition = new Vector3(-50f, 0f, 0f);
        }
        else if (type==1)
        {
            rightWidget.transform.localPosition = initRightPos;
  
        }
    }

    /// <summary>
    /// 返回按钮事件
    /// </summary>
    public void BackBtnClick()
    {

    }

    /// <summary>
    /// 上一步按钮事件
    /// </summary>
    public void PreBtnClick()
    {

    }


    /// <summary>
    /// 下一步按钮事件
    /// </summary>
    public void NextBtnClick()
    {

    }

    public void InitRight()
    {
        
    }

 
    /// <summary>
    /// 重置动画
    /// </summary>
    public void ResetAllWidget()
    {
        // Only the left panel is reset; the top and right panels keep their current positions.
        leftWidget.transform.localPosition = initLeftPos;
        

    }

    /// <summary>
    /// 设置标题文字
    /// </summary>
    public void SetblackBoardLabel(string name)
    {
        blackboradLabel.text = name;
    }
  
}
