/*
 * Prompt that ends the current session, kept to one instance through the static field. Both
 * buttons clear the saved token and user info, notify listeners 1202 and 1110, and destroy the
 * prompt. The login button also removes any LoadingWindow and opens the login panel before doing
 * this.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LogoutTipsWidget : MonoBehaviour
{
    public static LogoutTipsWidget instance;

    public Button m_btnLogin;
    public Button m_btnCencel;
    public GameObject m_Container;


    // Use this for initialization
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
        m_Container.transform.localPosition = Vector3.zero;
        m_Container.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
        m_btnLogin.onClick.AddListener(
            () => { Login(); }
            );

        m_btnCencel.onClick.AddListener(
            () => { Close(); }
            );
    }

    private void Close()
    {
        // Writes an empty token first, then replaces the user info with a fresh CUserInfo, so
        // listeners notified next see a cleared session.
        CXMLInfoManager.instance.UpdateTokenXMLInfo(string.Empty);
        CUserInfoManager.instance.m_UserInfo = new CUserInfo();
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1202);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1110);
        GameObject.Destroy(this.gameObject);
    }


    private void Login()
    {
        if (FindObjectOfType<LoadingWindow>() != null)
        {
            Destroy(FindObjectOfType<LoadingWindow>().gameObject);
        }
        MonoSingleton<UIMgr>.GetInst().OpenTopOrMidUI("loginpanel", UILAYER.MID);
        // The login panel is opened before Close runs, so the session is cleared and the prompt
        // destroyed after the panel exists.
        Close();
    }
}
