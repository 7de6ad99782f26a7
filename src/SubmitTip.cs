/*
 * Hides its own GameObject on a close-button click or five seconds after each enable.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 回复提交成功提示弹窗
/// </summary>
public class SubmitTip : MonoBehaviour
{
    public Button btnClose;

    // Use this for initialization
    void Start()
    {
          // Start runs once, so repeated showings add no duplicate listeners.
          btnClose.onClick.AddListener(() =>
          {
                    CloseWindow();
          });
    }


    private void OnEnable()
    {
        // Deactivating the object stops this coroutine, cancelling the pending timeout.
        StartCoroutine(CloseWait());
    }

    IEnumerator CloseWait()
    {
        yield return new WaitForSeconds(5);
        if (gameObject.activeSelf)
        {
            CloseWindow();
        }
    }

    private void CloseWindow()
    {
        this.gameObject.SetActive(false);

    }
}
