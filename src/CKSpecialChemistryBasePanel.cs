/*
 * Base for panels tied to one special-chemistry step. Awake asks CKSpecialChemistryManager whether
 * SpecialChemistryStep is in its active step list. If it is not, OnActive keeps the panel hidden
 * whatever is requested.
 */
using Assets.Scripts.Framework;
using UnityEngine;

/// <summary>
/// 基础Panal，用于管理一个小阶段的panel
/// </summary>
public class CKSpecialChemistryBasePanel : MonoBehaviour
{

    [Header("实验步骤")]
    [SerializeField]
    public eSpecialChemistryStep SpecialChemistryStep;

    /// <summary>
    /// 是否获取激活，有未激活的话，代表，它就不能运行
    /// </summary>
    protected bool isActivePanel = true;

    protected virtual void Awake()
    {
        // Subclasses that override Awake must call base.Awake so this check runs before any
        // OnActive call.
        if (!MonoSingleton<CKSpecialChemistryManager>.GetInst().IsInActiveStepList(SpecialChemistryStep))
        {
            isActivePanel = false;
            return;
        }


    }

    protected virtual void Start()
    {


    }

    /// <summary>
    /// 根据传入的状态，设置panel的显示与隐藏
    /// </summary>
    public virtual void OnActive(bool isActive)
    {
        if (isActivePanel)
            gameObject.SetActive(isActive);
        else
            gameObject.SetActive(false);
    }

    protected virtual void OnDestroy()
    {


    }

}
