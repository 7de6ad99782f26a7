/*
 * A drop slot for the 3.8-degree motor car. It uses the same slot rules as the balloon-car slot
 * with a shorter order: axles, then wheels after 2 axles, then tape after 1 wheel, which finishes.
 * The tape's closing animation runs the manager's success calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 科学-3.8度电机小车
/// </summary>
public class SpecialSienceUISolt0308 : MonoBehaviour, IDropHandler
{
    public string m_GameName;          //游戏名称
    public bool isRaycast=true;
    [HideInInspector]
    public Image m_Image;
    void Start()
    {
        m_Image = transform.GetComponent<Image>();
        SpecialSienceCarManager.instance.OnRestartAll += SetRaycast;
    }

    /// <summary>
    /// 放置成功后
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrop(PointerEventData eventData)
    {
        GameObject go = eventData.pointerDrag;
        if (go != null && go.name.Contains(m_GameName) && isRaycast)
        {
            // An axle is accepted without any earlier part.
            if (go.name.Contains("Img_axle"))
            {
                Complete(go);
            }
            else if (go.name.Contains("Img_carwheel") && SpecialSienceCarManager.instance.isCompleteUnity("Img_Axle" ,2))
            {
                Complete(go);
            }
            else if (go.name.Contains("Img_tape") && SpecialSienceCarManager.instance.isCompleteUnity("Img_CarWheel", 1))
            {
                Complete(go);
                // Once the tape reaches (-90,0,0), it is resized to 355×30 and then scaled away.
                // The success calls run when the move ends, alongside the resize.
                go.transform.DOLocalMove(new Vector3(-90, 0, 0), 0.5f).OnComplete(delegate
                {
                    go.transform.GetComponent<RectTransform>().DOSizeDelta(new Vector2(355f,30f), 0.5f).OnComplete(delegate
                    {
                        go.transform.DOScale(Vector3.zero, 0.5f);
                    });
                    SpecialSienceCarManager.instance.ShowText();
                    SpecialSienceCarManager.instance.SuccessEffect();
                    SpecialSienceCarManager.instance.SuccessComponent0308();
                });
            }

        }
    }
    /// <summary>
    /// 选择完成
    /// </summary>
    ///<parma name="go">选择完成的组件</parma> 
    public void Complete(GameObject go)
    {
        go.transform.SetParent(transform);
        go.transform.DOLocalMove(Vector3.zero, 0.5f);
        go.transform.DOLocalRotate(Vector3.zero, 0.5f);
        SpecialSienceUIDrop _drop = go.GetComponent<SpecialSienceUIDrop>();
        // The part's drop handling is closed and its raycasts are disabled, so it stays fixed in
        // the slot.
        _drop.isCloseCG = true;
        _drop.canvasGroup.blocksRaycasts = false;
        this.gameObject.SetActive(true);
        m_Image.raycastTarget = false;
        // The slot stays closed until the manager's restart event calls SetRaycast.
        isRaycast = false;
        SpecialSienceCarManager.instance.ShowText();
    }
    /// <summary>
    /// 设置碰撞使能
    /// </summary>
    public void SetRaycast()
    {
        isRaycast = true;
        m_Image.raycastTarget = true;
    }
}
