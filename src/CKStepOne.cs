/*
 * First step: plays clip 0 and waits for the run button, whose click exits into CKStepTwo. The
 * exit hides cameraGo, activates and enters step two, then deactivates this step.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKStepOne : CKSportState
{
    public GameObject cameraGo;

    public CKStepTwo ckStepTwo;

    [SerializeField]
    private Button btnPlayRun;

    void Start()
    {
        btnPlayRun.onClick.AddListener(OnExit);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        _mgr.curState = this;
        _mgr.audioPlay.Play(0);
    }

    public override void Tick()
    {
    }

    public override void OnExit()
    {
        // No audio is stopped here, so clip 0 keeps playing until a later Play calls StopAll.
        cameraGo.SetActive(false);
        ckStepTwo.gameObject.SetActive(true);
        ckStepTwo.OnEnter();
        gameObject.SetActive(false);
    }
}
