/*
 * Holds a section's id, names, image URL and lock flag, with its lessons as CLessonInfo entries.
 */
using System.Collections.Generic;

public class CSectionInfo
{
    public int m_nSectionID;
    public string m_strSectionName = string.Empty;
    public string m_strTipsSectionName = string.Empty;
    public string m_ImageUrl = string.Empty;
    public bool m_IsLock;
    public List<CLessonInfo> m_LessonInfos = new List<CLessonInfo>();
}
