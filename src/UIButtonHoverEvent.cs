/*
 * Turns pointer hover over named UI objects into panel requests on navWidgetSports. Entering
 * TopHide, LeftHide or RightHide sends type 0 with endPos. Leaving TopBg, LeftBg or RightBg sends
 * type 1 with initPos. Both pass the pointer's screen position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButtonHoverEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public NavWidgetSports navWidgetSports;

    [SerializeField]
    private Vector3 initPos;

    [SerializeField]
    private Vector3 endPos;
    //触发隐藏UI
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Names are matched exactly, and any other name is ignored. If navWidgetSports is
        // unassigned, a matching name throws.
        if (eventData.pointerEnter.name == "TopHide")
        {
            navWidgetSports.HandleTop(0, endPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "LeftHide")
        {
            navWidgetSports.HandleLeft(0, endPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "RightHide")
        {
            navWidgetSports.HandleRight(0, endPos, eventData.position);
        }
    }

    //退出触发隐藏
    public void OnPointerExit(PointerEventData eventData)
    {
       
        
        // Exit reads eventData.pointerEnter, not this component's own object, so the Bg name must
        // be on that object.
        if (eventData.pointerEnter.name == "TopBg")
        {
            navWidgetSports.HandleTop(1, initPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "LeftBg")
        {
            navWidgetSports.HandleLeft(1, initPos, eventData.position);
        }
        else if (eventData.pointerEnter.name == "RightBg")
        {
            navWidgetSports.HandleRight(1, initPos, eventData.position);
        }
    }

}
