/*
 * Watches this object's screen position against a list of targets and reports when it comes near
 * or moves away. Every frame, each target's screen point comes from the tagetScreenPos delegate,
 * which xLua may supply. A target within hookScope pixels counts as hovered. The hoverTaget set
 * makes onHover and onLeave fire only on a change of state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag.No)]
[CSharpCallLua]
public class AffixToAnchor : MonoBehaviour
{
    [CSharpCallLua]
    public delegate Vector3 GetTagetScreenPos(GameObject go);
    public List<GameObject> tagetList = new List<GameObject>();
    public float hookScope = 10f;
    public Action<GameObject, GameObject> onHover;
    public Action<GameObject, GameObject> onLeave;
    public Camera myCamera;
    public GetTagetScreenPos tagetScreenPos;

    private LinkedList<GameObject> hoverTaget = new LinkedList<GameObject>();

    private void Update()
    {
        // Until the delegate is assigned, nothing is checked and no events fire.
        if (this.tagetScreenPos == null)
        {
            return;
        }
        foreach (var taget in tagetList)
        {
            var mouseScreenPos = myCamera.WorldToScreenPoint(this.transform.position);
            var tagetPos = tagetScreenPos(taget);
            // Only x and y are compared, so depth is ignored. With hookScope 10, a distance of 6
            // pixels hovers and a later 12 leaves.
            if (Vector2.Distance(new Vector2(mouseScreenPos.x, mouseScreenPos.y), new Vector2(tagetPos.x, tagetPos.y)) < hookScope)
            {
                DoHover(taget);
            }
            else
            {
                DoLeave(taget);
            }
        }
    }

    private void DoHover(GameObject go)
    {
        // A target already hovered does not raise onHover again while it stays in range.
        if (!hoverTaget.Contains(go))
        {
            this.hoverTaget.AddLast(go);
            if (onHover != null)
            {
                onHover(go, this.gameObject);
            }
        }
    }

    private void DoLeave(GameObject go)
    {
        if (hoverTaget.Contains(go))
        {
            this.hoverTaget.Remove(go);
            if (this.onLeave != null)
            {
                this.onLeave(go, this.gameObject);
            }
        }
    }
}
