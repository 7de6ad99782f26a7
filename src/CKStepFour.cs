/*
 * Fourth step: shows its text, plays clip 3 and its animation from the start. The guard button
 * leaves it and enters CKStepFive.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKStepFour : CKSportState
{
    public GameObject txtGo;

    [SerializeField]
    private Button btnGuard;

    public CKStepFive ckStepFive;

    [SerializeField]
    private Animation anim;

    [SerializeField]
    private string animName;

    void Start()
    {
        btnGuard.onClick.AddListener(() =>
        {
            // Exiting first stops all audio and hides this step, then the next step starts its own
            // clip.
            OnExit();
            // The next step is activated before OnEnter, so it is active while it takes over as
            // current.
            ckStepFive.gameObject.SetActive(true);
            ckStepFive.OnEnter();
        });
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mgr.curState = this;
        txtGo.SetActive(true);
        _mgr.audioPlay.Play(3);
        anim.gameObject.SetActive(true);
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
