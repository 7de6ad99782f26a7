/*
 * Test behaviour for camera moves and UI checks. Start picks a spot 1.5 units from transTarget
 * toward this transform. The R, F and A keys adjust that spot, Z tweens this transform there and
 * turns it to face the target, Space raises OnKeyClicked, and L plays a scale tween on img.
 * GetOverUI reports which UI element lies under the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class transformTest : MonoBehaviour
{

    public Vector3 zoomAmount;
    private Vector3 newAmount;
    private Transform camtransform;
    public Transform transTarget;
    private Vector3 newDicPos;
    public Canvas canvas;
    public Image img;
    public event Action<string> OnKeyClicked; 
    private void Start()
    {
        int a = 35203;
        Debug.LogError("----" + a);
        camtransform = transform;
        // Uses the local positions of both transforms; the normalized direction makes the offset
        // 1.5 units whatever the distance.
        newDicPos = transTarget.localPosition - (transTarget.localPosition - camtransform.transform.localPosition).normalized * 1.5f;
        newAmount = newDicPos;
        // x is then replaced by the target's own x.
        newAmount.x = transTarget.localPosition.x;
    }

    private void Update()
    {
 


        EventSystem.current.IsPointerOverGameObject();

        Debug.DrawLine(transTarget.position, transTarget.TransformPoint(0f, 0f, 10f), Color.red);

        if (Input.GetKey(KeyCode.R))
        {
            // Applied on every frame the key is held; y stays in [-1, 5] and z in [-5, 1], while x
            // is not clamped.
            newAmount += zoomAmount;
            newAmount.y = Mathf.Clamp(newAmount.y, -1.0f, 5.0f);
            newAmount.z = Mathf.Clamp(newAmount.z, -5f, 1f);
        }
        if (Input.GetKey(KeyCode.F))
        {
            newAmount -= zoomAmount;
            newAmount.y = Mathf.Clamp(newAmount.y, -1.0f, 5.0f);
            newAmount.z = Mathf.Clamp(newAmount.z, -5f, 1f);
        }
        if (Input.GetKey(KeyCode.A))
        {
            newAmount.Set(-1.17f, -2.07f, -0.9f);
        }
        if (Input.GetKeyUp(KeyCode.Z))
        {
            // Removing first keeps each handler subscribed once however often Z is pressed;
            // removing one not yet subscribed does nothing.
            OnKeyClicked -= TestEvent;
            OnKeyClicked -= TestEventb;
            OnKeyClicked += TestEvent;
            OnKeyClicked += TestEventb;
            CamMove(() => {                            
                // The final LookAt snaps exactly onto the target once both tweens have ended.
                camtransform.LookAt(transTarget);
            });
        }
        if (Input.GetKeyUp(KeyCode.Space))
        {
            if (OnKeyClicked!=null)
            {
                OnKeyClicked("测试哈哈哈");
            }
        }
        if (Input.GetKeyUp(KeyCode.L))
        {
            // From() animates from scale 0 back to the current scale over 2 seconds.
            img.transform.DOScale(0f, 2f).From();
        }       
    }
    private  void CamMove(System.Action action)
    {
        // Move and turn run one after the other, 0.4 s each, so the callback fires about 0.8 s
        // after the call.
        camtransform.DOLocalMove(newAmount, 0.4f).OnComplete(()=> {
            camtransform.DOLookAt(transTarget.position, 0.4f, AxisConstraint.None, null).OnComplete(() => {
                if (action != null) action();
            });
        }
            );
    }

    public void TestEvent(string a)
    {
        try
        {
            Debug.LogError("这是A：" +a);
        }
        catch (Exception)
        {
        }
    }
    public void TestEventb(string B)
    {
        Debug.LogError("这是B:" +B);
    }

    public GameObject GetOverUI(GameObject canvas)
    {
        // 检测画布上有没有组件，得到鼠标触碰的组件
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        // The object passed in needs a GraphicRaycaster; otherwise gr is null and Raycast throws.
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        gr.Raycast(eventDataCurrentPosition, results);

        if (results.Count != 0)
        {
            // Returns the first hit in the list the raycaster filled, or null when the pointer is
            // over no graphic.
            return results[0].gameObject;
        }
        return null;
    }

}
