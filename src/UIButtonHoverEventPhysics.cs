/*
 * Mirrors the sports hover handler for the physics screen. Entering TopHide, LeftHide or RightHide
 * sends type 0 with endPos, and leaving TopBg, LeftBg or RightBg sends type 1 with initPos. Each
 * request also passes the pointer's screen position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//物理界面
public class UIButtonHoverEventPhysics : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// The panel owner that receives every hover request. It must be assigned, or a matching name
    /// throws.
    /// </summary>
    public NavWidgetPhysics navWidgetPhysics;
    [SerializeField]
    private Vector3 initPos;

    [SerializeField]
    private Vector3 endPos;
    //触发隐藏UI
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerEnter.name == "TopHide")
        {
            navWidgetPhysics.HandleTop(0, endPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "LeftHide")
        {
            navWidgetPhysics.HandleLeft(0, endPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "RightHide")
        {
            navWidgetPhysics.HandleRight(0, endPos, eventData.position);
        }
    }

    //退出触发隐藏
    public void OnPointerExit(PointerEventData eventData)
    {


        // Names are compared exactly against eventData.pointerEnter, and any other name is
        // ignored.
        if (eventData.pointerEnter.name == "TopBg")
        {
            navWidgetPhysics.HandleTop(1, initPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "LeftBg")
        {
            navWidgetPhysics.HandleLeft(1, initPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "RightBg")
        {
            navWidgetPhysics.HandleRight(1, initPos, eventData.position);
        }
    }
}
