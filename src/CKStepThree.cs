/*
 * Third step: shows camGo and plays clip 2. The handle button exits and enters CKStepFour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CKStepThree : CKSportState
{
    [SerializeField]
    private Button btnHandle;

    public CKStepFour ckStepFour;

    [SerializeField]
    private GameObject camGo;

    void Start()
    {
        btnHandle.onClick.AddListener(() =>
        {
            OnExit();
            ckStepFour.gameObject.SetActive(true);
            ckStepFour.OnEnter();
        });
    }

    public override void OnEnter()
    {
        base.OnEnter();
        camGo.SetActive(true);
        _mgr.curState = this;
        _mgr.audioPlay.Play(2);
    }

    public override void Tick()
    {
    }

    public override void OnExit()
    {
        // Only this object is deactivated, so camGo stays visible, and clip 2 stops only when step
        // four plays its own clip.
        gameObject.SetActive(false);
    }
}
