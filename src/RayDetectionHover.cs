/*
 * Camera-side hover tracker: in LateUpdate, and only when the mouse has moved, it casts a ray from
 * this camera through the mouse and keeps hoverList in step with the hit. A hit on an object with
 * RayCollisionHover sends IsLeave to every other tracked object, and sends IsHover to that object
 * if it was not tracked yet. A hit on anything else, no hit, or a nonzero iSwitch.count sends
 * IsLeave to all tracked objects and clears the list, so a nonzero count blocks hover detection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 屏幕发射射线检测鼠标悬浮
/// </summary>
public class RayDetectionHover : MonoBehaviour, IRayHoverBreak
{
    [SerializeField]
    private SwitchCount _iSwitch;
    /// <summary>
    /// Created on first use, so the count can be used even when nothing was assigned in the
    /// inspector.
    /// </summary>
    public SwitchCount iSwitch
    {
        get
        {
            if (_iSwitch == null)
                _iSwitch = new SwitchCount();
            return _iSwitch;
        }
    }

    //目标
    new Camera camera = null;
    //鼠标位置
    Vector3 oldMousePos;
    Vector3 mousePos;
    //检测物体
    LinkedList<RayCollisionHover> hoverList = new LinkedList<RayCollisionHover>();
    // Use this for initialization
    void Awake()
    {
        iSwitch.count = 0;        
        camera = this.GetComponent<Camera>();
    }

    /// <summary>
    /// 射线获取碰撞检测
    /// </summary>
    private void LateUpdate()
    {
        if (oldMousePos != Input.mousePosition)
        {

            // Only the first collider hit counts, and RayCollisionHover must be on the hit
            // transform itself.
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (iSwitch.count == 0 && Physics.Raycast(ray, out hit))
            {
                var temp = hit.transform;
                if (ReferenceEquals(temp, null))
                {
                    return;
                }
                else
                {
                    var rr = temp.GetComponent<RayCollisionHover>();
                    if (rr == null)
                    {
                        foreach (var item in hoverList)
                        {
                            item.OnReceiveRay(RayCollisionHover.IsLeave);
                        }
                        hoverList.Clear();
                    }
                    else
                    {
                        bool one = false;
                        // The next node is taken before the current one is checked, so the current
                        // one can be removed without breaking the walk.
                        var node = hoverList.First;
                        var loop = node;
                        while (!ReferenceEquals(node, null))
                        {
                            loop = node;
                            node = node.Next;
                            if (loop.Value == rr)
                            {
                                one = true;
                            }
                            else
                            {
                                loop.Value.OnReceiveRay(RayCollisionHover.IsLeave);
                                hoverList.Remove(loop);
                            }
                        }
                        // A target already tracked gets no repeated IsHover while the pointer
                        // moves across it.
                        if (!one)
                        {
                            rr.OnReceiveRay(RayCollisionHover.IsHover);
                            hoverList.AddLast(rr);
                        }
                    }
                }
            }
            else
            {
                foreach (var item in hoverList)
                {
                    item.OnReceiveRay(RayCollisionHover.IsLeave);
                }
                hoverList.Clear();
            }
            // Updated only after a move, so a still mouse does no raycast; objects moving under a
            // still mouse don't change hover state.
            oldMousePos = Input.mousePosition;
        }
    }
}
