using UnityEngine;
/// <summary>
/// 菜单子项数据
/// </summary>
public class DropdownItemInfo
{

    /// <summary>
    /// 是否为教师
    /// </summary>
    public bool m_isTeacher = false;

    /// <summary>
    /// 菜单名称
    /// </summary>
    public string m_strName = string.Empty;

    /// <summary>
    /// 菜单ID
    /// </summary>
    public string m_strID = string.Empty;

    /// <summary>
    /// 菜单名称首字母
    /// </summary>
    public string m_strFirstChar = string.Empty;

    public DropdownItemInfo()
    {

    }

    /// <summary>
    /// This constructor leaves m_strFirstChar empty.
    /// </summary>
    public DropdownItemInfo(string name, string id)
    {
        m_strName = name;
        m_strID = id;
    }
}
