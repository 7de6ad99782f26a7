/*
 * Base for walkthrough steps: each one finds the manager among its parents and must supply Tick
 * and OnExit.
 */
using UnityEngine;

/// <summary> 
/// 运动伤害 步骤
/// </summary> 
/// <remarks> 
/// 运动伤害 步骤
/// </remarks> 
public abstract class CKSportState : MonoBehaviour
{
    [SerializeField]
    protected CKSportInjuryMgr _mgr;
    public abstract void Tick();
    public abstract void OnExit();
    protected virtual void Awake()
    {
        _mgr = GetComponentInParent<CKSportInjuryMgr>();
    }
    public virtual void OnEnter()
    {
        // Awake does not run on an inactive object, so a step entered before it was ever active
        // still finds its manager here.
        if (_mgr == null)
        {
            _mgr = GetComponentInParent<CKSportInjuryMgr>();
        }
    }
}
