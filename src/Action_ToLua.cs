/*
 * Relays a typed message along a chain of Action_ToLua components. Each one first notifies its own
 * listeners, then forwards the message to the Action_ToLua on every object in its inherited
 * acceptorList.
 */
using XLua;
using UnityEngine;
using System;

[LuaCallCSharp(GenFlag.No)]
public class Action_ToLua : IResponse {

    [Serializable]
    [LuaCallCSharp(GenFlag.No)]
    public class Content
    {
        public string msgType;
        public GameObject sourceGo;
        public GameObject self;
    }

    public GameObject _source;
    public string msgType;

    private System.Action<Content> action;
    /// <summary>
    /// Falls back to this object when no explicit source is assigned.
    /// </summary>
    private GameObject source {
        get {
            if(_source == null)
            {
                return gameObject;
            }
            return _source;
        }
    }

    public override void OnResponse()
    {
        var sendContent = new Content() {
            msgType = msgType,
            sourceGo = source,
            self = gameObject
        };
        PassMsg(sendContent);
    }

    public void PassMsg(Content passContent)
    {
        // Each hop builds a fresh Content that keeps the original type and source but sets self to
        // the current object. In a chain A→B, each listener sees itself as self and A as sourceGo.
        Content sendContent = new Content()
        {
            msgType = passContent.msgType,
            sourceGo = passContent.sourceGo,
            self = gameObject,
        };

        if (action != null)
        {
            action(sendContent);
        }

        Action_ToLua newResponse = null;
        foreach (GameObject newGo in acceptorList)
        {
            newResponse = newGo.GetComponent<Action_ToLua>();
            if (newResponse != null)
            {
                newResponse.PassMsg(sendContent);
            }
        }

    }

    public void AddListener(System.Action<Content> call)
    {
        action += call;
    }
    public void RemoveListener(System.Action<Content> call)
    {
        action -= call;
    }

    /// <summary>
    /// Replaces all existing listeners, unlike AddListener.
    /// </summary>
    public void SetListener(System.Action<Content> call)
    {
        action = call;
    }
}
