/*
 * Static helpers for game code and, through the Lua binding, for Lua scripts. They cover UI
 * coordinate conversion and a UI hit test under the pointer, a scene-dependent exit from
 * knowledge-point study, a float tween driver, a physics raycast that reports through out
 * parameters, click-listener removal, a pass that disables lights, and LitJson accessors that
 * accept null. The JSON helpers build on each other: JGetString finds the node with JGetRef, then
 * turns it into text with JToString. A missing node at any step therefore ends as null, not an
 * exception.
 */
using System;
using System.IO.Compression;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;
using XLua;
using Welralio.ApplicationServices.LogHelper;
using System.Diagnostics;
using System.Net.Mail;
using Debug = UnityEngine.Debug;

public class VExtend
{
    /// 将一个UI组件的坐标变换为另一个组件下的local坐标
    public static Vector3 ToCanvasPoint(RectTransform node, Vector2 pos, Camera camera)
    {
        // ScreenPointToLocalPointInRectangle gives a point relative to the rect's pivot. Adding
        // half the width and height shifts it, so with a centred pivot the result is measured from
        // the bottom-left corner. Example: a 200×100 rect and a local point of (-50, 20) give (50,
        // 70, 0).
        Rect rect = node.rect;
        Vector2 s;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(node, pos, camera, out s);
        float width = rect.width;
        float height = rect.height;
        Vector3 result = new Vector3
        {
            x = width * 0.5f + s.x,
            y = height * 0.5f + s.y,
            z = 0f
        };
        return result;
    }

    /// 射线检测UI组件
    public static bool IsPointerOverGameObject()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        List<RaycastResult> list = new List<RaycastResult>();
        // Both positions take the current mouse position, so the hit test is made where the
        // pointer is this frame. The zero delta marks a pointer that has not moved.
        eventData.pressPosition = Input.mousePosition;
        eventData.position = Input.mousePosition;
        eventData.delta = Vector2.zero;
        // Only raycasters under GRoot.inst.node are queried. They all append to one shared list,
        // so a hit on any of them makes the result true.
        GraphicRaycaster[] componentsInChildren = GRoot.inst.node.GetComponentsInChildren<GraphicRaycaster>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            GraphicRaycaster graphicRaycaster = componentsInChildren[i];
            graphicRaycaster.Raycast(eventData, list);
        }
        return list.Count > 0;
    }

    /// 退出知识点(小红人)学习
    public static void QuitKnowledgePointStudy()
    {
        // Inside kp_space, QuitAll is called on the compass controller when one is set; Unity's
        // object truth test also skips a destroyed controller. From any other scene, the method
        // switches to kp_space instead.
        if (VSceneMgr.current == "kp_space")
        {
            if (GRoot.inst.controller.compassController)
            {
                GRoot.inst.controller.compassController.QuitAll();
            }
        }
        else
        {
            VSceneMgr.SwitchScene("kp_space");
        }
    }

    /// Tween插值器,Float类型
    public static void DoTweenFloat(float fromValue, Action<float> onUpdate, float duration, float toValue, Ease ease, string id, bool onLog, Action done)
    {
        // The getter always returns fromValue, and the setter passes each interpolated value to
        // onUpdate. SetId lets DOTween find or kill this tween later by that id.
        Tween tween = DOTween.To(() => fromValue, delegate (float n)
        {
            onUpdate(n);
        }, toValue, duration).SetId(id).SetEase(ease);
        // When onLog is true, done runs on every update step and is not attached to completion.
        // Otherwise it runs once, when the tween completes.
        if (onLog)
        {
            tween.OnUpdate(delegate ()
            {
                if (done != null)
                {
                    done();
                }
            });
            return;
        }
        // Delegate.Combine appends to whatever onComplete already holds rather than replacing it.
        tween.onComplete = (TweenCallback)Delegate.Combine(tween.onComplete, new TweenCallback(delegate ()
        {
            if (done != null)
            {
                done();
            }
        }));
    }

    /// <summary>
    /// The hit flag and the hit details come back as out parameters, which the Lua binding returns
    /// as two results.
    /// </summary>
    public static void Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out bool hit, out RaycastHit hitInfo)
    {
        Ray ray = new Ray(origin, direction);
        hit = Physics.Raycast(ray, out hitInfo, maxDistance, layerMask);
    }

    /// Unity UI Button 删除按钮点击事件
    public static void RemoveListener_ButtonClick(Button button, UnityAction callBack)
    {
        // UnityEvent.RemoveListener removes only runtime listeners equal to callBack. Listeners
        // set as persistent events in the Inspector stay.
        button.onClick.RemoveListener(callBack);
    }

    /// <summary>
    /// Resources.FindObjectsOfTypeAll also returns inactive objects and loaded assets, so every
    /// Light it finds is disabled, whatever its light type. The same array is returned, which lets
    /// a caller re-enable exactly those lights.
    /// </summary>
    public static Light[] CloseDirLight()
    {
        Light[] array = Resources.FindObjectsOfTypeAll<Light>();
        foreach (Light light in array)
        {
            light.enabled = false;
        }
        return array;
    }

    /// <summary>
    /// 取子节点:对象的键或数组的下标,没有时(或父节点为空)返回null
    /// </summary>
    public static JsonData JGetRef(JsonData data, string key)
    {
        // A node that is not a JSON object, or that lacks the key, gives null, the same as a null
        // parent.
        if (data == null || !data.IsObject || !data.ContainsKey(key))
        {
            return null;
        }
        return data[key];
    }

    /// <summary>
    /// Example: on an array of Count 3, index 2 returns the last element, while -1 or 3 return
    /// null.
    /// </summary>
    public static JsonData JGetRef(JsonData data, int index)
    {
        if (data == null || !data.IsArray || index < 0 || index >= data.Count)
        {
            return null;
        }
        return data[index];
    }

    /// <summary>
    /// 取子节点的文本,没有时返回null
    /// </summary>
    public static string JGetString(JsonData data, string key)
    {
        return JToString(JGetRef(data, key));
    }

    public static string JGetString(JsonData data, int index)
    {
        return JToString(JGetRef(data, index));
    }

    static string JToString(JsonData node)
    {
        if (node == null)
        {
            return null;
        }
        // String nodes give their raw text; other nodes give their JSON form. A string node abc
        // gives abc without quotes, and a number 5 gives the text 5.
        return node.IsString ? (string)node : node.ToJson();
    }

    /// <summary>
    /// 解析json文本,空文本返回null
    /// </summary>
    public static JsonData ToJsonData(string json)
    {
        // Null and empty text give null. Any other text goes straight to JsonMapper.ToObject, and
        // its exceptions on malformed input are not caught here.
        if (string.IsNullOrEmpty(json))
        {
            return null;
        }
        return JsonMapper.ToObject(json);
    }
}
