/*
 * Drives a camera through the ICcModel components on the same GameObject. Awake collects them,
 * sorts them by ascending UpdataOrder and resets them. Each LateUpdate runs DoUpdata on every
 * enabled one before any DoFinish, so every finish step sees all of the frame's updates.
 * SetWatchTagetObject forwards a follow target to the components that also implement IWatchTaget.
 */
using System.Collections.Generic;
using UnityEngine;
using CSCommon;
/// <summary>
/// 通过输入事件处理镜头的位置朝向等属性变化。
/// </summary>
public class CameraControl : MonoBehaviour
{
    private List<ICcModel> ccModelList = new List<ICcModel>();
    private void Awake()
    {
        GetComponents(ccModelList);
        SortingList(ccModelList);
        ResetControl();
    }

    private bool mouseDownInside = false;
    [HideInInspector]
    public Vector3 mousePositionOld;

    void LateUpdate()
    {
        foreach (ICcModel ccModel in ccModelList)
        {
            if (null != ccModel && ((MonoBehaviour)ccModel).enabled == true)
            {
                ccModel.DoUpdata();
            }
        }

        foreach (ICcModel ccModel in ccModelList)
        {
            if (null != ccModel && ((MonoBehaviour)ccModel).enabled == true)
            {
                ccModel.DoFinish();
            }
        }
    }
    /// <summary>
	/// 设置跟随目标，优先用外部路线的ICcModel实现类。
	/// </summary>
	/// <param name="go">需要跟随的目标</param>
	/// <param name="targetBia">目标与相机的偏移量</param>
	    public void SetWatchTagetObject(GameObject go,Vector3 targetBia = default(Vector3))
    {
        // When the list is empty the components are queried again, so the target still reaches
        // IWatchTaget components.
        if (ccModelList.Count == 0)
        {
            List<ICcModel> ics = new List<ICcModel>();
            GetComponents(ics);
            foreach (ICcModel ccModel in ics)
            {
                if (null != ccModel&& ccModel is IWatchTaget)
                {
                    (ccModel as IWatchTaget).SetWatchTagetObject(targetBia, new GameObject[] { go });
                }
            }
        }
        else
        {
            foreach (ICcModel ccModel in ccModelList)
            {
                if (null != ccModel && ccModel is IWatchTaget)
                {
                    (ccModel as IWatchTaget).SetWatchTagetObject(targetBia, new GameObject[] { go });
                }
            }
        }
    }
    public void ResetControl()
    {
        foreach (ICcModel ccModel in ccModelList)
        {
            if (null != ccModel)
            {
                ccModel.DoReset();
            }
        }
    }
    /// <summary>
    /// Bubble sort by UpdataOrder with early exit, where equal orders keep the GetComponents order.
    /// Example: orders 3,1,2 become 1,2,3 in the first pass; the second pass makes no swap and
    /// returns true. With fewer than two items it returns false.
    /// </summary>
    private bool SortingList(List<ICcModel> ccList)
    {
        // GetComponents refills the passed list before sorting.
        GetComponents(ccList);

        bool isOrdering = false;
        ICcModel temp;
        for (int i = 0; i < ccList.Count - 1; ++i)
        {
            isOrdering = true;
            for (int j = 0; j < ccList.Count - i - 1; ++j)
            {
                if (ccList[j].UpdataOrder() > ccList[j + 1].UpdataOrder())
                {
                    temp = ccList[j];
                    ccList[j] = ccList[j + 1];
                    ccList[j + 1] = temp;

                    isOrdering = false;
                }
            }
            if (isOrdering)
            {
                break;
            }
        }

        return isOrdering;
    }
}
