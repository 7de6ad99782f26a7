/*
 * Inspector settings holding a resource name, a local-load flag and a lab name.
 */
using UnityEngine;

public class SpecialChemistryEditor : MonoBehaviour
{
    [Header("本地资源名称")]
    public string resourceName;

    [Header("是否编辑器下加载本地资源")]
    public bool IsEditorLoadLocalAseet = true;

    [Header("本地实验室名称")]
    public string LabName = "YQ094";
}
