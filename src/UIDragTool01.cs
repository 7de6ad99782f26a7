/*
 * Drags a UI element by placing it directly under the pointer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIDragTool01 : MonoBehaviour, IDragHandler
{
    RectTransform rectTransform;

    public Camera cameraUI;

    // Use this for initialization
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Converts the screen point to a world point on the rect's plane; cameraUI should be null for
    /// an overlay canvas and the canvas camera otherwise. The pivot snaps to the pointer, so the
    /// offset where the element was grabbed is not kept.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        //这里eventData.position始终是屏幕坐标
        Vector3 _pos;

        /*屏幕坐标转为RectTransform下自身坐标 支持三种Render Mode
        screenPoint：The screen-space point, expressed in pixels.
        Using Camera.main represents the camera of the same object with MainCamera for convenience.
        worldPoint: World point in rectangle. I transformed posRe.x, posRe.y to world space. 
        In the Canvas Inspector when the RenderMode is in world space you can select the wolrd camera.*/
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, cameraUI, out _pos);

        //世界坐标赋值给rectTransform.position
        rectTransform.position = _pos;
    }
}
