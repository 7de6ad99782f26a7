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
            CUIManager.instance.ExchangeWindow();
        });

        btnGoBook.onClick.AddListener(() =>
        {
            CUIManager.instance.OpenBottomWindow("bookpanel");
        });
    }
}
