/*
 * Result screen after activation: the back button returns to the previous panel through UIMgr, and
 * the other button pushes "bookpanel".
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ActivePanel : MonoBehaviour
{
    public Button btnBack;
    public Button btnGoBook;
    void Start()
    {
        btnBack.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().BackToLastPanel();
        });

        btnGoBook.onClick.AddListener(() =>
        {
            MonoSingleton<UIMgr>.GetInst().PushPanel("bookpanel");
        });
    }
}
