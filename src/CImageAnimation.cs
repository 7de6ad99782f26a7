/*
 * A frame animation on an image of the knowledge point: each entry of m_KImageAnimationInfo
 * (keyed by event id) holds its frames' pictures; when the knowledge point raises that event, the
 * image shows the frames one after another, m_Times rounds within m_TotalTime seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CImageAnimation : MonoBehaviour
{
    public Image m_Image;
    public Dictionary<int, CKImageAnimationInfo> m_KImageAnimationInfo = new Dictionary<int, CKImageAnimationInfo>();

    private CKImageAnimationInfo m_Playing;
    private float m_fTime;

    void Start()
    {
        CKEventManager.instance.AddKEvent(OnKEvent);
    }

    private void OnKEvent(int eventID)
    {
        if (this == null)
        {
            return;
        }
        CKImageAnimationInfo info;
        if (m_KImageAnimationInfo.TryGetValue(eventID, out info))
        {
            m_Playing = info;
            m_fTime = 0;
        }
    }

    void Update()
    {
        if (m_Playing == null)
        {
            return;
        }
        m_fTime += Time.deltaTime;
        int frames = m_Playing.m_UrlMaps.Count * m_Playing.m_Times;
        float progress = m_Playing.m_TotalTime > 0 ? m_fTime / m_Playing.m_TotalTime : 1;
        int frame = Mathf.Min((int)(progress * frames), frames - 1);
        Sprite sprite = m_Playing.GetImages(Mathf.Max(frame, 0));
        if (sprite != null)
        {
            m_Image.sprite = sprite;
        }
        if (progress >= 1)
        {
            m_Playing = null;
        }
    }
}
