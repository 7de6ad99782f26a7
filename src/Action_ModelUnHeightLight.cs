/*
 * Turns highlighting off by disabling the acceptor's Highlighter, if it has one.
 */
using HighlightingSystem;
using UnityEngine;

public class Action_ModelUnHeightLight : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        var hi = acceptor.GetComponent<Highlighter>();
        if (hi)
        {
            hi.enabled = false;
        }
    }
}
