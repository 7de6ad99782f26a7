/*
 * A draggable part that, when dropped over the object named Tool_Window, goes back to its home
 * parent and raises the manager's counter for its name; its first pick-up after each reset lowers
 * that counter once and refreshes the instruction text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using static UnityEngine.RectTransform;

public class SpecialScienceDrap0307 : SpecialSienceUIDrop
{
    public override void OnEndDrag(PointerEventData eventData)
    {
        if(GetOverUI(m_canvas) != null) 
        { 
             Debug.LogError("GetOverUI---" + GetOverUI(m_canvas).name);
            if (GetOverUI(m_canvas).name.Equals("Tool_Window"))
            {
                // Restart runs before base.OnEndDrag and clears isCloseCG, so the base then turns
                // raycast blocking back on.
                Restart();
                SpecialSienceCarManager.instance.AddNumber(gameObject.name);
            }
        }
        base.OnEndDrag(eventData);
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        SpecialSienceCarManager.instance.ShowTextTips();
        if (isFirstPoint)
        {
            isFirstPoint = false;
            SpecialSienceCarManager.instance.ShowNumber(gameObject.name);
        }
    }
}
