/*
 * Turns pointer hover over named UI objects into panel requests on navWidgetSports. Entering
 * TopHide, LeftHide or RightHide shows that panel (type 0); leaving TopBg, LeftBg or RightBg puts it
 * back at its starting spot (type 1).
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
            navWidgetSports.HandleTop_(0);
        }
        else if (eventData.pointerEnter.name == "LeftHide")
        {
            navWidgetSports.HandleLeft_(0);
        }
        else if (eventData.pointerEnter.name == "RightHide")
        {
            navWidgetSports.HandleRight_(0);
        }
    }

    //退出触发隐藏
    public void OnPointerExit(PointerEventData eventData)
    {
       
        
        // Exit reads eventData.pointerEnter, not this component's own object, so the Bg name must
        // be on that object.
        if (eventData.pointerEnter.name == "TopBg")
        {
            navWidgetSports.HandleTop_(1);
        }
        else if (eventData.pointerEnter.name == "LeftBg")
        {
            navWidgetSports.HandleLeft_(1);
        }
        else if (eventData.pointerEnter.name == "RightBg")
        {
            navWidgetSports.HandleRight_(1);
        }
    }

}
