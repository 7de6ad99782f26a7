using UnityEngine;

/// <summary>
/// 实验逻辑管理器
/// </summary>
public class CKSpecialChemistrySubModelMgr : MonoBehaviour
{

    /// <summary>
    /// Holds no logic yet; the component only marks the object.
    /// </summary>
    void Start()
    {
    }

    
}
