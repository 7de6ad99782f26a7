/*
 * Checks a multiple-choice answer. Each toggle's listener sets isTrue and shows m_Correct when the
 * toggle named m_trueAnswer turns on; any other change, including that toggle turning off, clears
 * isTrue and shows m_Error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhyChoseQuestion : MonoBehaviour
{
    public string m_trueAnswer;
    public List<Toggle> m_toggles = new List<Toggle>();
    public bool isTrue;
    public GameObject m_Error;
    public GameObject m_Correct;
    void Start()
    {
        foreach (var item in m_toggles)
        {
            item.onValueChanged.AddListener((isOn) =>
            {
                // The match is made on the GameObject name, not on the label text.
                if (isOn && item.name.Equals(m_trueAnswer))
                {
                    Debug.LogError("123");
                    // isTrue is reset to false when any other selection change lands below.
                    isTrue = true;
                    m_Error.SetActive(false);
                    m_Correct.SetActive(true);
                    return;
                }
                isTrue = false;
                m_Error.SetActive(true);
                m_Correct.SetActive(false);
            });
        }
    }
}
