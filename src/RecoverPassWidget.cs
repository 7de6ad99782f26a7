/*
 * Hosts the recovery flow. Each enable shows the first step and wires it to move on to the second
 * step, whose result goes to the modify tip. The back button raises the recover-success event and
 * hides the whole widget.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;

public class RecoverPassWidget : MonoBehaviour
{

    public RecoverFirst recoverfirtStep;
    public RecoverNext recovernextStep;
    public ModifyTip modifyTip;
    public Button btnBackHome;
    // Use this for initialization
    void Start()
    {

        btnBackHome.onClick.AddListener(() =>
        {
            BackHomePage();
        });
    }

    //开启界面时
    private void OnEnable()
    {
        // Every enable restarts the flow at step one.
        InitRecoverPassWidget();
    }

    public void InitRecoverPassWidget()
    {
        recoverfirtStep.gameObject.SetActive(true);
        recovernextStep.gameObject.SetActive(false);
        modifyTip.gameObject.SetActive(false);

        //初始化
        recoverfirtStep.InitRecoverFirst(() => { NextStepToSec(); });
    }

    //第二步
    private void NextStepToSec()
    {
        recoverfirtStep.gameObject.SetActive(false);
        recovernextStep.gameObject.SetActive(true);
        modifyTip.gameObject.SetActive(false);
        recovernextStep.InitRecoverNext((bool isSus) =>
        {
            FinishRecover(isSus);
        });
    }

    private void FinishRecover(bool isSus)
    {
        recoverfirtStep.gameObject.SetActive(false);
        recovernextStep.gameObject.SetActive(true);
        // The tip appears only for a true result; on false it stays hidden and the second step
        // remains visible.
        modifyTip.InitModifyTip(isSus);
    }

    private void BackHomePage()
    {
        CDebug.Log("返回首页");
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventID.EVENT_RECOVERSUCCESS);
        gameObject.SetActive(false);
    }
}
