using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A knowledge point's play-progress bar split into stages: each stage ends at its largest value.
/// Moving the slider into a stage raises that stage's event on the knowledge point's bus, and
/// reaching the stage's end raises its end event, once per entry into the stage.
/// </summary>
public class CKPlayerProgress : MonoBehaviour
{
    public Slider m_Slider;

    private CKPlayerProgressInfo m_CKPlayerProgressInfo;
    //当前阶段
    private int m_nCurrentIndex = -1;
    //当前阶段的结束事件是否已发出
    private bool m_isEndSent = false;

    public void InitPlayerProgress(CKPlayerProgressInfo info)
    {
        m_CKPlayerProgressInfo = info;
        m_nCurrentIndex = -1;
        m_isEndSent = false;
        if (m_Slider != null)
        {
            m_Slider.minValue = 0;
            m_Slider.maxValue = 1;
            m_Slider.value = 0;
            m_Slider.onValueChanged.AddListener(OnSliderValueChanged);
        }
    }

    private void OnSliderValueChanged(float value)
    {
        List<CSliderEventInfo> infos = m_CKPlayerProgressInfo.m_SliderEventInfo;
        //所在阶段:第一个最大值不小于当前值的阶段
        int index = infos.Count - 1;
        for (int i = 0; i < infos.Count; i++)
        {
            if (value <= infos[i].m_fMaxValue)
            {
                index = i;
                break;
            }
        }
        if (index < 0)
        {
            return;
        }
        if (index != m_nCurrentIndex)
        {
            m_nCurrentIndex = index;
            m_isEndSent = false;
            CKEventManager.instance.NotifyKListener(infos[index].m_EventID);
        }
        if (!m_isEndSent && value >= infos[index].m_fMaxValue)
        {
            m_isEndSent = true;
            CKEventManager.instance.NotifyKListener(infos[index].m_EndEventID);
        }
    }
}
