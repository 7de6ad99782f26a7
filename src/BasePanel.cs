/*
 * Base class for UI panels that are shown and hidden through a CanvasGroup instead of SetActive.
 * Awake adds the CanvasGroup, caches the RectTransform and runs Init once. OnEnter and OnResume
 * set alpha, interactable and blocksRaycasts on together, while OnPause, OnExit and OnRelease turn
 * all three off in the same way. A hidden panel's GameObject stays active and keeps running its
 * scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasePanel : MonoBehaviour {

    protected CanvasGroup oj=null;

    /// <summary>
    /// This field hides the inherited name property, so setting it to the type name does not rename
    /// the GameObject.
    /// </summary>
    protected string name;
    protected RectTransform thisRect;
    protected bool hasInit;
    protected virtual void Awake()//初始化全局唯一数值
    {
        name = this.GetType().ToString();
        thisRect = GetComponent<RectTransform>();//获取当前窗体的矩形组件

        // Subclasses that override Awake must call base.Awake, or oj stays null and every
        // lifecycle call throws.
        oj = this.gameObject.AddComponent<CanvasGroup>();//添加一个控制组件

        if (!hasInit)
        {
            hasInit = true;
            Init();
        }
    }

    protected virtual void Start() 
    {

    }

    public virtual void Init()
    {
        
    }

    public virtual void OnEnter()//当前界面打开出现,将功能开启,交互,遮挡射线
    {
        SetPanelVisual(true);
        SetPanelInteract(true);
        SetBlock(true);

    }
    public virtual void OnPause()//界面被遮挡,停止功能,不完全交互,不遮挡射线
    {
        SetPanelVisual(false);
        SetPanelInteract(false);
        SetBlock(false);


    }
    public virtual void OnResume()//界面隐藏后出现,继续使用,交互,遮挡射线
    {
        SetPanelVisual(true);
        SetPanelInteract(true);
        SetBlock(true);

    }
    public virtual void OnExit()//界面关闭,停止使用,关闭交互,还原射线
    {
        SetPanelVisual(false);
        SetPanelInteract(false);
        SetBlock(false);

    }
    public virtual void OnRelease()
    {
        SetPanelVisual(false);
        SetPanelInteract(false);
        SetBlock(false);

    }

    /// <summary>
    /// 是否显影
    /// </summary>
    /// <param name="isVisual"></param>
    protected void SetPanelVisual(bool isVisual)
    {
        oj.alpha = isVisual ? 1 : 0;

    }
    /// <summary>
    /// 是否交互
    /// </summary>
    /// <param name="isInteract"></param>
    protected void SetPanelInteract(bool isInteract)
    {
        oj.interactable = isInteract;

    }
    /// <summary>
    /// 是否遮挡射线
    /// </summary>
    /// <param name="value"></param>
    protected void SetBlock(bool value)
    {
        oj.blocksRaycasts = value;

    }
}
