/*
 * The sounds of a knowledge point: CreateAudioSoureForPhysics makes an object with an AudioSource
 * for each sound of the content, under this manager.
 */
using System;
using UnityEngine;

public class CKAudioManager : MonoBehaviour
{
    public void CreateAudioSoureForPhysics(CKAudioInfo info, Action<GameObject> callback)
    {
        GameObject go = new GameObject("Audio" + info.m_id);
        go.transform.SetParent(transform, false);
        go.AddComponent<AudioSource>();
        callback(go);
    }
}
