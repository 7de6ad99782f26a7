using UnityEngine;
//模型闪光
public class ModelMeshLightInfo : CKUIBase
{
    /// <summary>
    /// 目标UI
    /// </summary>
    public int m_TargetID;
    /// <summary>
    /// 路径
    /// </summary>
    public string m_Path = "";
}
