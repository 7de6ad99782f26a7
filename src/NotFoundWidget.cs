/*
 * Not-found page whose back button hides the page and raises listener event 1101; the five tag
 * buttons only write a textbook title to the log.
 */
using UnityEngine;
using UnityEngine.UI;


public class NotFoundWidget : MonoBehaviour
{
    public Button btnBackHomePage;
    public Button btnTag1;
    public Button btnTag2;
    public Button btnTag3;
    public Button btnTag4;
    public Button btnTag5;
    // Use this for initialization
    void Start()
    {
        InitNotFoundWidget();
    }

    /// <summary>
    /// Each call adds one more listener to every button, and Start already calls it once.
    /// </summary>
    public void InitNotFoundWidget()
    {
        btnBackHomePage.onClick.AddListener(() => { BackHomePage(); });

        btnTag1.onClick.AddListener(() =>
        {
            Debug.Log("七年级地理上册");
        });

        btnTag2.onClick.AddListener(() =>
        {
            Debug.Log("七年级化学上册");
        });

        btnTag3.onClick.AddListener(() =>
        {
            Debug.Log("七年级物理上册");
        });

        btnTag4.onClick.AddListener(() =>
        {
            Debug.Log("七年级生物上册");
        });

        btnTag5.onClick.AddListener(() =>
        {
            Debug.Log("七年级历史上册");
        });
    }

    private void BackHomePage()
    {
        // Hides rather than destroys, so the page and its button listeners stay in place for the
        // next time it is shown.
        gameObject.SetActive(false);
        EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(1101);
    }
}
