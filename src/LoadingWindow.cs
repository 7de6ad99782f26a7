/*
 * Drives a loading window whose slider creeps toward the highest progress value reported through
 * events, and whose optional text shows "current|total" download figures. Awake registers three
 * listeners and OnDestroy removes them. Reported progress only raises m_targetValue, and Update
 * moves the slider up in fixed per-frame steps. A close event destroys the whole GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LoadingWindow : MonoBehaviour
{
    public Slider m_Slider;
    public Text DownLoad;
    
    private float m_currValue = 0.0f;
    private float m_targetValue = 0;
    /// <summary>
    /// Hides the text until a valid "current|total" string arrives.
    /// </summary>
    private void Awake()
    {
        AddEvent();
        if (DownLoad != null)
        {
            DownLoad.gameObject.SetActive(false);
            DownLoad.text = string.Empty;
        }
        m_targetValue = 0;
    }

    private void AddEvent()
    {
        EventManager.instance.getSyncListenEventManager.AddListener((int)Events.Close_Loding, CloseWindow);
        Singleton<EventMgr>.GetInst().AddEventListener<float, bool>((int)Events.UpdateProgress, UpdateProgress);
        Singleton<EventMgr>.GetInst().AddEventListener<string>((int)Events.UpdateProgressText, UpdateProgressText);
    }

    private void OnDestroy()
    {
        // Removes the three listeners added in AddEvent, so events raised after destruction do not
        // reach this object.
        EventManager.instance.getSyncListenEventManager.RemoveListener((int)Events.Close_Loding, CloseWindow);
        Singleton<EventMgr>.GetInst().RemoveEventListener<float, bool>((int)Events.UpdateProgress, UpdateProgress);
        Singleton<EventMgr>.GetInst().RemoveEventListener<string>((int)Events.UpdateProgressText, UpdateProgressText);
    }

    /// <summary>
    /// 关闭加载进度条
    /// </summary>
    void CloseWindow()
    {
        Destroy(gameObject);
    }

    void UpdateProgress(float currentValue, bool isMobile) { UpdateProgress(currentValue); }
    void UpdateProgress(float currentValue)
    {
        // The target only rises, so a lower report never pulls the bar back.
        if (m_targetValue < currentValue)
        {
            m_currValue = m_Slider.value;
            m_targetValue = currentValue;
        }
    }

    void UpdateProgressText(string strValue)
    {
        if (DownLoad != null && (!string.IsNullOrEmpty(strValue)) && strValue.IndexOf("|") > -1)
        {
            if (!DownLoad.gameObject.activeSelf)
                DownLoad.gameObject.SetActive(true);
            string[] strInfo = strValue.Split('|');
            // Both halves exist because a "|" was found, but float.Parse throws on text that is
            // not a number.
            float currValue = float.Parse(strInfo[0].Trim());
            float totalValue = float.Parse(strInfo[1].Trim());
            
            // A zero or negative total returns before the division below.
            if (totalValue <= 0) return;

            if (currValue > totalValue)
                currValue = totalValue;
            UpdateProgress(currValue/totalValue);

            // Example: "2048|4096" sets progress to 0.5 and shows 2.00M/4.00M, while "300|900"
            // shows 300K/900K.
            if (totalValue > 1024)
            {
                currValue =  currValue / 1024.0f;
                totalValue = totalValue / 1024.0f;
    
                DownLoad.text = string.Format("下载中 {0:F2}M/{1:F2}M", currValue, totalValue);
            }
            else
            {
                DownLoad.text = string.Format("下载中 {0}K/{1}K", (int)currValue, (int)totalValue);
            }
        }
    }
    void Update()
    {
        m_currValue = m_Slider.value;


        // 进度条
        if (m_currValue <= m_targetValue)
        {
            m_currValue += 0.01f;
            if (m_currValue >= 1.0f)
            {
                m_currValue = 1.0f;
            }
            m_Slider.value = m_currValue;
        }
    }
}
