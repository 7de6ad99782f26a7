/*
 * Holds a view's bound components in a fixed order, so a screen gets them by index
 * (GetBindComponent<Button>(0)) instead of by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentAutoBindTool : MonoBehaviour
{
    public List<Component> m_BindComs = new List<Component>();

    public T GetBindComponent<T>(int index) where T : Component
    {
        if (index < 0 || index >= m_BindComs.Count)
        {
            Debug.LogError("索引无效");
            return null;
        }
        T bindCom = m_BindComs[index] as T;
        if (bindCom == null)
        {
            Debug.LogError("类型无效");
            return null;
        }
        return bindCom;
    }
}
