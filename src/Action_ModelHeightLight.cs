/*
 * Turns highlighting on by enabling the acceptor's Highlighter, if it has one.
 */
using HighlightingSystem;
using UnityEngine;

public class Action_ModelHeightLight : IResponse
{
    protected override void ActionImplement(GameObject acceptor)
    {
        var hi = acceptor.GetComponent<Highlighter>();
        if (hi)
        {
            hi.enabled = true;
        }
    }
}
