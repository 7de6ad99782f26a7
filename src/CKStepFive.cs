/*
 * Last step: shows its text, plays clip 4 and its animation from the start, and becomes current.
 * OnExit hides the animation and text, stops audio and deactivates the step, with no step after
 * it.
 */
using UnityEngine;

public class CKStepFive : CKSportState
{
    public GameObject txtGo;

    [SerializeField]
    private Animation anim;

    [SerializeField]
    private string animName;

    public override void OnEnter()
    {
        base.OnEnter();
        txtGo.SetActive(true);
        _mgr.audioPlay.Play(4);
        _mgr.curState = this;
        anim.gameObject.SetActive(true);
        // Rewinding to 0 makes a repeated entry start the animation from the beginning.
        anim[animName].normalizedTime = 0;
        anim.Play(animName);
    }

    public override void Tick()
    {
    }

    public override void OnExit()
    {
        anim.gameObject.SetActive(false);
        txtGo.SetActive(false);
        _mgr.audioPlay.StopAll();
        gameObject.SetActive(false);
    }
}
