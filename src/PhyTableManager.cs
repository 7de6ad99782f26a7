/*
 * Start caches the Text cells of each table row. InitInfo writes a list of strings into the next
 * row and advances the public counter i. ResStart blanks every row filled so far and sets i back
 * to 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhyTableManager : MonoBehaviour
{
    public List<Transform> m_TableList = new List<Transform>();
    private List<Text[]> m_TableInfo = new List<Text[]>();
    [HideInInspector]
    public int i;
    void Start()
    {
        for (int i = 0; i < m_TableList.Count; i++)
        {
            Text[] text = new Text[m_TableList[i].childCount];
            // Skips child 0 and fills only text[0] to text[Length-2], leaving the last element
            // null; this is why the loops below stop at Length-1.
            for (int j = 1; j < text.Length; j++)
            {
                text[j - 1] = m_TableList[i].GetChild(j).GetChild(0).GetComponent<Text>();
            }
            m_TableInfo.Add(text);
        }
    }

    /// <summary>
    /// info needs at least Length-1 entries. The return value is the number of rows filled. Calling
    /// it more times than there are rows throws ArgumentOutOfRangeException.
    /// </summary>
    public int InitInfo(List<string> info)
    {
        for (int j = 0; j < m_TableInfo[i].Length-1; j++)
        {
            Debug.LogError(info[j]);
            m_TableInfo[i][j].text = info[j];
        }
        i++;
        return i;
    }

    public void ResStart()
    {
        for (int m_i = 0; m_i < i; m_i++)
        {
            for (int j = 0; j < m_TableInfo[m_i].Length - 1; j++)
            {
                m_TableInfo[m_i][j].text = "";
            }
        }
        i = 0;
        Debug.LogError("ResStart--" + i);
    }
}
