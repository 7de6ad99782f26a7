/*
 * Pops up a login prompt that scales in from nothing; both buttons destroy the prompt, and the
 * login button first opens the login panel on the middle window layer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoginTipsWidget : MonoBehaviour
{
    public GameObject m_Widget;
    public Button m_btnReturn;
    public Button m_btnLogin;

    void Start()
    {
        // Starting from zero scale lets DOScale grow the widget to full size over 0.4 seconds,
        // with OutBack giving a slight overshoot.
        m_Widget.transform.localScale = Vector3.zero;
        m_Widget.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        m_btnReturn.onClick.AddListener(
            () => { CloseWindow(); }
            );
        m_btnLogin.onClick.AddListener(
            () => { OpenLoginWindow(); }
            );
    }

    private void CloseWindow()
    {
        GameObject.Destroy(this.gameObject);
    }

    private void OpenLoginWindow()
    {
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("loginpanel", UILAYER.MID);
        GameObject.Destroy(this.gameObject);
    }
}
