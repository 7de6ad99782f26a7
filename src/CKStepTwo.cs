/*
 * Second step: plays the running animation, and once it passes 80% it swaps to the rootAnim view,
 * moves the camera toward it, shows the text and plays clip 1. When clip 1 ends, it puts the
 * camera back, shows the runner again from 81% with the camera watching it, and exits to
 * CKStepThree once that animation stops. Tick drives the sequence, and isInit with isFirst keep
 * the narration to one start.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class CKStepTwo : CKSportState
{
    public GameObject camerGo;

    public Animation runAnim;

    public string playAnim;

    public Animation rootAnim;

    public GameObject txtGo;

    public CKStepThree ckStepThree;


    [SerializeField]
    private Vector3 originPos;

    protected override void Awake()
    {
        base.Awake();
        // Captured in Awake, before any MoveCamera tween, so the narration callback can restore
        // the camera's starting place.
        originPos = camerGo.transform.localPosition;
    }

    private bool isInit;

    public override void OnEnter()
    {
        base.OnEnter();
        _mgr.curState = this;
        camerGo.SetActive(true);
        runAnim.transform.gameObject.SetActive(true);
        runAnim[playAnim].normalizedTime = 0;
        runAnim.Play(playAnim);
        hasSwapped = false;
    }

    private bool isFirst = true;
    private bool hasSwapped;
    public override void Tick()
    {
        // Fires once per entry when runAnim is past 0.8 while rootAnim is hidden; it shows rootAnim,
        // stops runAnim and raises isInit for the narration check below.
        if (!hasSwapped && runAnim[playAnim].normalizedTime > 0.8f && !rootAnim.gameObject.activeSelf)
        {
            hasSwapped = true;
            MoveCamera();
            rootAnim.gameObject.SetActive(true);
            runAnim.gameObject.SetActive(false);
            runAnim.Stop();
            rootAnim.Play();
            txtGo.SetActive(true);
            isInit = true;
           
        }
        // isFirst is never set back to true, so clip 1 and its callback run at most once for this
        // component, even if the step is entered again.
        if (isInit&&isFirst)
        {
            isInit = false;
            isFirst = false;
            _mgr.audioPlay.PlayEndCall(1, () =>
            {
                // Undoes MoveCamera's position tween before the camera is aimed at the runner.
                camerGo.transform.localPosition = originPos;
                rootAnim.gameObject.SetActive(false);
                var target = runAnim.gameObject;
                target.SetActive(true);
                SetTarget(target);
                // Resumes the run just past the 0.8 switch point rather than from the start.
                runAnim[playAnim].normalizedTime = 0.81f;
                runAnim.Play();
                // PlayEnd polls runAnim.isPlaying and calls OnExit once it is false.
                Singleton<MonoMgr>.GetInst().StartCoroutine(PlayEnd(() => { OnExit(); }));
            });
        }
    }

    private IEnumerator PlayEnd(System.Action action)
    {
        while (runAnim.isPlaying)
        {
            yield return new WaitForSecondsRealtime(0.0001f);
        }
        action();
    }

    public override void OnExit()
    {

        // The camera and this step are turned off before step three is activated and entered.
        isInit = false;
        camerGo.SetActive(false);
        gameObject.SetActive(false);
        ckStepThree.gameObject.SetActive(true);
        ckStepThree.OnEnter();
    }

    private void SetTarget(GameObject target)
    {
        camerGo.GetComponent<CameraControl>().SetWatchTagetObject(target, new Vector3(0, 0, 1f));
        // A 30-degree field of view narrows the view on the watched runner.
        camerGo.GetComponent<Camera>().fieldOfView = 30;
    }

    private void MoveCamera()
    {
        var control = camerGo.GetComponent<CameraControl>();
        control.SetWatchTagetObject(rootAnim.gameObject, new Vector3(0, 0, 1));
        // Tweens to rootAnim's forward plus (0, 0, 2) over 1 second: a forward of (0, 0, 1) gives
        // (0, 0, 3). It then turns over 0.3 seconds to a 60-degree pitch with rootAnim's yaw.
        control.transform.DOLocalMove(
                rootAnim.transform.forward + new Vector3(0f, 0, 2), 1)
            .OnComplete(() =>
            {
                control.transform.DORotate(new Vector3(60, rootAnim.transform.eulerAngles.y, 0),
                    0.3f);
            });
    }
}
