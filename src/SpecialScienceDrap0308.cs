/*
 * Handles a motor-car part that can be dragged back out of the workspace. Dropping it over the UI
 * element named "Tool_Window" restarts the part and reports its name to the manager, and the first
 * drag of a part reports its name once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 科学-拖拽-3.8度电机小车（用于判断会不会拖到界面体外）
/// </summary>
public class SpecialScienceDrap0308 : SpecialSienceUIDrop
{
    public override void OnEndDrag(PointerEventData eventData)
    {
        // The element under the pointer is looked up on each use rather than stored. The name
        // check runs before the base end-drag handling.
        if (GetOverUI(m_canvas) != null)
        {
            Debug.LogError("GetOverUI---" + GetOverUI(m_canvas).name);
            if (GetOverUI(m_canvas).name.Equals("Tool_Window"))
            {
                Restart();
                SpecialSienceCarManager.instance.AddNumber(this.gameObject.name);
            }
        }
        base.OnEndDrag(eventData);
        
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
          base.OnBeginDrag(eventData);
         SpecialSienceCarManager.instance.ShowText();
        // ShowNumber runs only on the first drag, after which isFirstPoint stays false.
        if (isFirstPoint)
        {
            isFirstPoint = false;
            SpecialSienceCarManager.instance.ShowNumber(this.gameObject.name);
        }
    }
}
