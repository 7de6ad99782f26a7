/*
 * Lets the player stretch a launch tape by dragging it, then drives the test car along x over a
 * distance and time worked out from the stretch and the chosen straw. OnDrag turns the drag
 * distance into a uniform scale from 1 to 3 and shows it as a percentage. OnEndDrag turns that
 * scale into a target x and a tween time. When the car's tween completes, it checks the distance
 * travelled and turns input back on. Every drag is ignored unless the car sits at local x -357,
 * the parked position other scripts return it to.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.RectTransform;

public class SpecialScienceDragTape : SpecialScienceDragGameBase, IBeginDragHandler
{
    private Vector3 m_TapPosition;
    private RectTransform m_Rect;
    public Transform m_TestCarTrans;
    private Vector2 m_CarStartPos;
    private CanvasGroup canvasGroup;
    private Vector3 m_TapeScale = Vector3.one;
    [Range(100, 500)]
    public float distanceBoundary;
    public Image m_specialScienceMoveCarImg;
    private StringBuilder stringBuilder = new StringBuilder();
    /// <summary>
    /// True when the latest drag step went left; OnEndDrag reads it when the target x hits its cap.
    /// </summary>
    private bool isSlideToLeft;
    public RectTransform m_SpOnCarStraw;
    public Toggle m_ThinStraw;
    public Toggle m_ThcikStraw;

    public Transform m_SuccessTipsTrans;
    public Transform m_TranTapeTips;
    public Text m_TxtTapeValue;
    private float limitValue = 562;//移动车的最大/最小限制
    public Transform m_TxtTips;
    private void Start()
    {
        m_TranTapeTips.gameObject.SetActive(false);
        m_Rect = GetComponent<RectTransform>();
        m_TapPosition = GetComponent<RectTransform>().anchoredPosition3D;
        canvasGroup = GetComponent<CanvasGroup>();

        // A thin straw is drawn 6 units tall and anything else 15; the listener sits on the thin
        // toggle only, so the 15 height appears when that toggle turns off.
        m_ThinStraw.onValueChanged.AddListener(delegate
        {
            if (m_ThinStraw.isOn)
            {
                m_SpOnCarStraw.sizeDelta = new Vector2(150, 6);
            }
            else
            {
                m_SpOnCarStraw.sizeDelta = new Vector2(150, 15);
            }
        });
    }

    private void OnEnable()
    {
        // The countdown restarts on each enable, so the tips tween to scale 1 three seconds after
        // the panel appears.
        StartCoroutine(DownTimeCountPlay());
    }

    //播放3秒后播放提示资源
    private IEnumerator DownTimeCountPlay()
    {
         yield return new WaitForSeconds(3f);
            m_TxtTips.DOScale(1f, 0.5f);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
       
        // Pointer position relative to this object's world position; offsetPos, dragDistance and
        // touchDeltaPosition are inherited from the base class.
        Vector3 pos = eventData.position - (Vector2)transform.position;
        VLog.LogError("pos--" + pos);
        VLog.LogError("eventData.position - offsetPos-：" + (eventData.position - offsetPos));

        // Capped at 200 so that the scale 1 + 0.01 * distance tops out at exactly 3.
        dragDistance = Vector2.Distance(offsetPos, pos) > 200 ? 200 : Vector2.Distance(offsetPos, pos);

        VLog.LogError("m_TestCarTrans.localPosition.x--"+ m_TestCarTrans.localPosition.x);
 
        // Exact comparison: the tape only responds while the car is parked at -357.
        if (m_TestCarTrans.localPosition.x != -357)
        {
            return;
        }

        //两个流程 ----接收 滑动速度滑动增量的值，左滑 是小于大于0，右滑 是>0
        if (touchDeltaPosition.x > 0 && offsetPos.x <= pos.x)
        {
            // Rightward step at or right of offsetPos: the scale follows the distance, e.g. 120
            // units gives 2.2, but only while the scale is below 3, so once it reaches 3 it stays
            // there.
            isSlideToLeft = false;//右滑
            //毫无疑问的改变缩放系数
            if (m_TapeScale.x < 3 && m_TapeScale.x >= 1)  //规定带大小的范围
            {
                float ret = Vector3.one.x + (0.01f * dragDistance);
                if (ret < 3)
                {
                    m_TapeScale = Vector3.one + new Vector3(0.01f * dragDistance, 0.01f * dragDistance, 0.01f * dragDistance);
                }
                else if (ret >= 3)
                {
                    m_TapeScale = 3 * Vector3.one;
                }

            }
            transform.localScale = m_TapeScale;
        }
        else if (touchDeltaPosition.x < 0)
        {
            // Leftward step with the scale above 1 and the pointer still right of offsetPos: the
            // scale is recomputed from the shorter distance, so pulling back shrinks the tape, and
            // reaching offsetPos exactly restores scale 1.
            isSlideToLeft = true;//向左滑

            if (m_TapeScale.x <= 3 && m_TapeScale.x > 1)  //规定带大小的范围
            {
                //在范围内，右滑，缩放
                if (offsetPos.x <= pos.x)
                {
                    if (offsetPos.x == pos.x)
                    {
                        dragDistance = 0;
                    }
                    m_TapeScale = Vector3.one + new Vector3(0.01f * dragDistance, 0.01f * dragDistance, 0.01f * dragDistance);
                }
                if (m_TapeScale.x < 1)
                {
                    m_TapeScale = Vector3.one;
                }

            }
            transform.localScale = m_TapeScale;
        }
        stringBuilder.Clear();
        // Shows 50 * (scale - 1) truncated: scale 3 reads 100%, scale 2.2 reads 60%.
        stringBuilder.Append(( (int)(50*(m_TapeScale.x-1)) ).ToString()+"%") ;
        m_TxtTapeValue.text = stringBuilder.ToString();

    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);

        // Recorded on every press; the completion check measures travel from here.
        m_CarStartPos = m_TestCarTrans.localPosition;
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (m_TestCarTrans.localPosition.x != -357)
        {
            m_TranTapeTips.gameObject.SetActive(false);
            return;
        }

        // Input on the tape and the car image stays off until the car tween completes.
        canvasGroup.blocksRaycasts = false;
        m_specialScienceMoveCarImg.raycastTarget = false;

        m_TranTapeTips.gameObject.SetActive(false);
        m_TxtTapeValue.text = "0 %" ;

        float num1 = 0;//时间
        float num2 = 0;
        if (m_ThinStraw.isOn)
        {
            distanceBoundary = 300;
            num1 = 2.5f;//时间

            num2 = 1.25f;
        }
        else if (m_ThcikStraw.isOn)
        {
            distanceBoundary = 250;
            num1 = 2F;//时间
            num2 = 1F;
        }

        //加速度
        float a = 2 * (Mathf.Abs(-357) + limitValue - distanceBoundary) / (num1 * num1)  ;

        //减速段位移s=v²/2a
        //替换公式 2as
        VLog.LogError("m_TestCarTrans.localPosition.x--" + m_TestCarTrans.localPosition.x);
        VLog.LogError("a" + a);

        // Acceleration a = 2 * (357 + 562 - distanceBoundary) / num1² is 198.08 for the thin straw
        // and 334.5 for the thick one. The target adds a * ((scale - 1) * num2)² / 2, so at scale
        // 3 the thin straw reaches -357 + 619 = 262 and the thick one -357 + 669 = 312.
        float moveDistance = m_TestCarTrans.localPosition.x + (a * (m_TapeScale.x - 1) * num2 * (m_TapeScale.x - 1) * num2 / 2) ;

        // Caps the target at 562 - 250 = 312, exactly what the thick straw reaches at full
        // stretch.
        if (moveDistance >= limitValue - 250)
        {
            moveDistance = limitValue - 250;
        }

        //给用户以最大值最小值的表现力
        float finalDistance = 0;
        // When the cap was hit and the last step was leftward, finalDistance is 0, so the tween
        // time below is 0.
        if(moveDistance >= limitValue - 250 && isSlideToLeft)
        {
            finalDistance = 0;
        }
        else
        {
            // With x = -357, adding |x| gives the travel from the parked position, and time =
            // sqrt(2d / a) then equals num2 * (scale - 1): thin at scale 3 gives sqrt(2 * 619 /
            // 198.08) = 2.5 s.
            finalDistance = (moveDistance + Mathf.Abs(m_TestCarTrans.localPosition.x));
        }

        //V²=2as
        float time = Mathf.Sqrt(2 * finalDistance  / a);

        VLog.LogError("moveDistance--"+ moveDistance);
        VLog.LogError("time--" + time);

        // The tape shrinks back to scale 1 over the same time the car travels.
        transform.DOScale(1, (time)).OnComplete(() =>
        {
            //计算大小 还原
            m_TapeScale = Vector3.one;
        });
        //小车移动
        m_TestCarTrans.DOLocalMoveX(moveDistance, (time)).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            //判断移动的范围成功
            float num = Mathf.Abs(m_CarStartPos.x - m_TestCarTrans.localPosition.x);
            VLog.LogError("MoveDistanceBetweenTwoPos--" + num);
            // Travelling from -357, 600 units needs a scale of about 2.97 with the thin straw, and
            // 650 needs about 2.97 with the thick one, so success takes nearly a full stretch.
            if (num >= 600 && m_ThinStraw.isOn)
            {
                VLog.LogError("完成--" + num);
                //科学小游戏提示触发
                SpecialSienceCarManager.instance.SuccessEffect();
            }
            else if (num >= 650 && m_ThcikStraw.isOn)
            {
                VLog.LogError("完成--" + num);
                //科学小游戏提示触发
                SpecialSienceCarManager.instance.SuccessEffect();
            }

            canvasGroup.blocksRaycasts = true;
            m_specialScienceMoveCarImg.raycastTarget = true;
        });
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Shown for the length of the drag and hidden again in OnEndDrag.
        m_TranTapeTips.gameObject.SetActive(true);
    }
}
