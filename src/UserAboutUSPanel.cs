/*
 * About panel. Its three buttons reveal the protocol, policy and contact sections by scaling them
 * from zero to one, and its back button raises the 103/3 notification that the other user panels
 * also send.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UserAboutUSPanel : MonoBehaviour
{
    public Button btnProtocl;
    public Button btnPolicy;
    public Button btnContactUs;
    public Button btnBack;
    public GameObject protocolGo;
    public GameObject policyGo;
    public GameObject conUsGo;

    void Start()
    {
        // Called first so every section starts hidden before any button can open it.
        InitUserHelpPanel();
        btnProtocl.onClick.AddListener(delegate () {
            protocolGo.transform.localScale = Vector3.one;
        });
        btnPolicy.onClick.AddListener(delegate () {
            policyGo.transform.localScale = Vector3.one;
        });
        btnContactUs.onClick.AddListener(delegate () {
            conUsGo.transform.localScale = Vector3.one;
        });
        btnBack.onClick.AddListener(delegate () {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>(103, 3);
        });
    }
   public void InitUserHelpPanel()
    {
        // Sections are hidden by zero scale rather than by deactivation, so they stay active while
        // invisible.
        protocolGo.transform.localScale = Vector3.zero;
        policyGo.transform.localScale = Vector3.zero;
        conUsGo.transform.localScale = Vector3.zero;
    }
}
