/*
 * Click sorting. On mouse release, a ray is cast from the ModelCamera. If the pointer is over a UI
 * element on m_canvas and the hit collider's tag equals that element's tag, the hit object is
 * hidden and a tip text pops up for about two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 射线分类
/// </summary>
public class GeoRayClassify : MonoBehaviour
{
    public GameObject m_canvas;
    CGeoRayClassifyMethod geoRayClassifyBase = new CGeoRayClassifyMethod();
    public Text tips_Txt;
    int totalTime = 1;
    int cameraActionType;
    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Click();
        
                // Set on every release of the left button, whether or not Click matched anything.
                CKnowledgeManager.instance.ckCameraActionType = 1;
      
        }
    }
    void Click()
    {
        Ray ray = GameObject.Find("ModelCamera").GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;

        if (geoRayClassifyBase.GetOverUI(m_canvas) != null && Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.collider.tag.Equals(geoRayClassifyBase.GetOverUI(m_canvas).tag))
            {
                Debug.LogError("hitInfo--" + hitInfo.collider.gameObject.name + "GetOverUI--" + geoRayClassifyBase.GetOverUI(m_canvas).tag);
                hitInfo.collider.gameObject.SetActive(false);
                SuccessDrag();
            }
        }
    }
    void SuccessDrag()
    {
        tips_Txt.gameObject.SetActive(true);
        tips_Txt.transform.localScale = Vector3.zero;
        tips_Txt.transform.DOScale(1, 0.3f);
        // Stopping first restarts the countdown when another match comes while the tip is still
        // showing.
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }
    IEnumerator CountDown()
    {
        totalTime = 1;
        // totalTime runs 1, 0, -1, so the loop waits twice, about two seconds, before the tip
        // shrinks away and is hidden.
        while (totalTime >= 0)
        {
            yield return new WaitForSeconds(1);
            totalTime--;
        }
        totalTime = 1;
        tips_Txt.transform.DOScale(0, 0.3f).OnComplete(() =>
        {
            tips_Txt.gameObject.SetActive(false);
        });

    }

  
}
