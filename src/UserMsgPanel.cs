/*
 * Message panel whose only wired behavior is a back button that raises the 103/3 notification used
 * by the other user panels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserMsgPanel : MonoBehaviour
{


    [SerializeField]
    private Button btnBack;

    void Start ()
    {
       btnBack.onClick.AddListener(delegate()
        {
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange<int>(103, 3);
        });
    }
}
