/*
 * Holds one scannable picture's knowledge id, image path and name as read from the server list.
 */
using UnityEngine;


/// <summary>
/// ar图像信息
/// </summary>
public class CARInfo
{
    public int m_nARImageID;

    public string m_strPath = string.Empty;

    public string m_strName = string.Empty;
}
