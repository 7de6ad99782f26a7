/*
 * A drop slot for building a balloon car in a fixed order. It accepts a dragged part whose name
 * contains m_GameName while the slot is open. Each part is also gated by the manager's count of
 * earlier parts: axles first, wheels after 2 axles, straw after 4 wheels, balloon after 1 straw,
 * tape after 1 balloon, and rubber after 1 tape, which finishes the build. Complete snaps the part
 * in and locks the slot, and the manager's OnRestartAll reopens it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;


/// <summary>
/// 特殊科学-UI放置插槽
/// </summary>
public class SpecialSienceUISolt : MonoBehaviour, IDropHandler
{
    public string m_GameName;          //游戏名称
    /// <summary>
    /// False once a part is placed. It is reset by SetRaycast when the manager restarts.
    /// </summary>
    public bool isRaycast=true;
    [HideInInspector]
    public Image m_Image;
    void Start()
    {
        m_Image = transform.GetComponent<Image>();
        // The slot subscribes in Start, so the manager instance must already exist.
        SpecialSienceCarManager.instance.OnRestartAll += SetRaycast;
    }

    /// <summary>
    /// 放置成功后
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrop(PointerEventData eventData)
    {
        GameObject go = eventData.pointerDrag;
        // Matching is by substring, so any name containing m_GameName passes this check.
        if (go != null && go.name.Contains(m_GameName) && isRaycast)
        {
            if (go.name.Contains("Img_axle"))
            {
                Complete(go);
            }
            else if (go.name.Contains("Img_carwheel") && SpecialSienceCarManager.instance.isCompleteUnity("Img_Axle" ,2))
            {
                Complete(go);
            }
            else if (go.name.Contains("Img_straw") && SpecialSienceCarManager.instance.isCompleteUnity("Img_CarWheel", 4))
            {
                Complete(go);
            }
            else if (go.name.Contains("Img_balloon") && SpecialSienceCarManager.instance.isCompleteUnity("Img_Straw", 1))
            {
                Complete(go);
            }
            else if (go.name.Contains("Img_tape") && SpecialSienceCarManager.instance.isCompleteUnity("Img_Ballon", 1))
            {
                Complete(go);
                // After snapping in, the tape is moved to local (-90,0,0) and then scaled to zero.
                go.transform.DOLocalMove(new Vector3(-90,0,0), 0.5f).OnComplete(delegate {
                    go.transform.DOScale(Vector3.zero, 0.5f);
                });
            }
            else if(go.name.Contains("Img_rubber") && SpecialSienceCarManager.instance.isCompleteUnity("Img_Tape", 1))
            {
                // The rubber is the last part and sets off the manager's success sequence.
                Complete(go);
                SpecialSienceCarManager.instance.ShowTextTips();
                SpecialSienceCarManager.instance.SuccessEffect();
                SpecialSienceCarManager.instance.SuccessComponent();
            }
        }
    }
    /// <summary>
    /// 选择完成
    /// </summary>
    ///<parma name="go">选择完成的组件</parma> 
    public void Complete(GameObject go)
    {
        // Reparenting first makes the zero local move centre the part on this slot.
        go.transform.SetParent(transform);
        go.transform.DOLocalMove(Vector3.zero, 0.5f);
        go.transform.DOLocalRotate(Vector3.zero, 0.5f);
        SpecialSienceUIDrop _drop = go.GetComponent<SpecialSienceUIDrop>();
        _drop.isCloseCG = true;
        // The part stops taking raycasts, so it can no longer be dragged.
        _drop.canvasGroup.blocksRaycasts = false;
        this.gameObject.SetActive(true);
        m_Image.raycastTarget = false;
        // The slot holds a single part until SetRaycast reopens it.
        isRaycast = false;
        SpecialSienceCarManager.instance.ShowTextTips();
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
