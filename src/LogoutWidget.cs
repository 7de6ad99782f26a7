/*
 * Logout confirmation kept to one instance through the static field. Closing clears the saved
 * token and user info, notifies listeners 1202 and 1110, destroys the widget and quits the
 * application. Logging in removes any LoadingWindow, opens the login panel and destroys the widget
 * without clearing the session.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LogoutWidget : MonoBehaviour
{
    public static LogoutWidget instance;
    public Button m_btnBG;
    public Button m_btnClose;
    public Button m_btnLogin;
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
        // Scales the whole widget from zero to full size over 0.4 seconds.
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        m_btnClose.onClick.AddListener(
            () => { Close(); }
            );

        m_btnLogin.onClick.AddListener(
            () => { Login(); }
            );
    }

    private void Close()
    {
        CXMLInfoManager.instance.UpdateTokenXMLInfo(string.Empty);
        CUserInfoManager.instance.m_UserInfo = new CUserInfo();
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1202);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1110);
        GameObject.Destroy(this.gameObject);
        // Quitting comes after the session is cleared; in the Unity editor Application.Quit has no
        // effect.
        Application.Quit();
    }

    private void Login()
    {
        if (FindObjectOfType<LoadingWindow>() != null)
        {
            Destroy(FindObjectOfType<LoadingWindow>().gameObject);
        }
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("loginpanel", UILAYER.MID);
        GameObject.Destroy(this.gameObject);
    }
}
