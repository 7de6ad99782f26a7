/*
 * A pop-up that scales in from zero with a 0.4 second OutBack tween and offers two exits: close
 * it, or push the "paypanel" panel through UIMgr; either exit destroys the pop-up.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PayTipForTeacher : MonoBehaviour {

    public Button btnCompleteUser;
    public Button btnClose;

    void Start()
    {
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        btnClose.onClick.AddListener(CloseWindow);

        btnCompleteUser.onClick.AddListener(CompleteUInfo);
    }

    private void CloseWindow()
    {
        // The note-update event is sent only when a CARWindow instance exists and is active.
        if (CARWindow.instance != null && CARWindow.instance.gameObject.activeSelf)
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange((int)eEventID.EVENT_APPRECOG_UPDATE_NOTE);
        }
        Destroy(gameObject);
    }

    private void CompleteUInfo()
    {
        // Disabling the button stops a second push during the frame, because Destroy takes effect
        // only at the end of the frame.
        btnCompleteUser.interactable = false;
        MonoSingleton<UIMgr>.GetInst().PushPanel("paypanel");
        Destroy(gameObject);
    }
}
