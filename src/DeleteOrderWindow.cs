/*
 * A confirmation dialog for deleting the current order. Delete sends a cancel-order request for
 * the order ID held in the shared user info, and ResolverJson handles the reply. Cancel just
 * destroys the dialog.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class DeleteOrderWindow : MonoBehaviour
{
    public Button btnCancle;
    public Button btnDelete;
    public GameObject tip;
    void Start()
    {
        // The tip stays hidden unless a reply reports failure.
        tip.gameObject.SetActive(false);
        btnCancle.onClick.AddListener(() => { Cancle(); });
        btnDelete.onClick.AddListener(() => { Delete();});
    }

    /// <summary>
    /// 删除订单
    /// </summary>
    private void Delete()
    {
        Singleton<PostMgr>.GetInst().DeleteOrder(CUserInfoManager.instance.m_OrderInfo.m_nOrderID, ResolverJson);

    }
    //取消
    private void Cancle()
    {
        Destroy(gameObject);
    }
    //解析json数据
    private void ResolverJson(JsonData json)
    {
        // A code of 0 notifies listeners with 6016 and closes at once. Any other code shows the
        // tip for 3 seconds and then closes.
        var code = int.Parse(json["code"].ToString());
        if (code == 0)
        {
            Debug.Log("删除成功");
            EventManager.instance.getSyncListenEventManager.NotifyListenerHasChange(6016);
            Destroy(gameObject);
        }
        else
        {
            StartCoroutine(Tip());
        }
    }


    IEnumerator Tip()
    {
        tip.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
