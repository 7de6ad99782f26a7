/*
 * The cameras of a knowledge point: InitCKCameraForPhysics takes the camera the content names by
 * path (making one when the scene has none) and sets its place, turn, scale and view rectangle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CKCameraManager : MonoBehaviour
{
    private List<GameObject> m_Cameras = new List<GameObject>();

    /// <summary>
    /// 打开/关闭知识点相机
    /// </summary>
    public void SetCameraActive(bool isActive)
    {
        foreach (GameObject go in m_Cameras)
        {
            if (go != null)
                go.SetActive(isActive);
        }
    }

    public void InitCKCameraForPhysics(CKCameraInfo info, Action<GameObject> callback)
    {
        GameObject go = GameObject.Find(info.path);
        if (go == null)
        {
            go = new GameObject(info.path);
            go.AddComponent<Camera>();
        }
        go.transform.position = info.m_DefaultPosition;
        go.transform.eulerAngles = info.m_DefaultRotation;
        go.transform.localScale = info.m_DefaultScale;
        Camera camera = go.GetComponent<Camera>();
        if (camera != null)
        {
            camera.rect = new Rect(info.m_CameraRectX, info.m_CameraRectY, info.m_CameraRectW, info.m_CameraRectH);
        }
        if (!m_Cameras.Contains(go))
            m_Cameras.Add(go);
        callback(go);
    }
}
