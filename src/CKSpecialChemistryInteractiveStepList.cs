/*
 * Holds, as inspector fields, a chemistry interaction's ordered steps and the objects to hide or
 * show when it starts, given either as direct references or as scene paths.
 */
using System.Collections.Generic;
using UnityEngine;
public class CKSpecialChemistryInteractiveStepList : MonoBehaviour
{

    [Header("操作流程")]
    public List<ChemistryState> stateLists = new List<ChemistryState>();
    //1开始操作流程隐藏非操作相关的物体
    [Header("开始隐藏的物体")]
    public GameObject[] m_ModelStartHides;
    [Header("开始显示的物体")]
    public GameObject[] m_ModelStartShow;
    [Header("开始隐藏的物体（路径）")]
    public string[] m_ModelStartHidesPath;
    [Header("开始显示的物体（路径）")]
    public string[] m_ModelStartShowPath;
    void Start()
    {
        
    }
}
