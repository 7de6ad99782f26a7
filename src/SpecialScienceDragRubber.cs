/*
 * Runs a rubber-band car activity: dragging left from the press point winds 0 to 6 turns, shown as
 * band images on the wheel and as a text count. On release the car is tweened along X with
 * distance and time taken from uniform acceleration, while a coroutine removes the band images one
 * by one. A run of at least 297 units calls the manager's success effect. The drag math uses
 * offsetPos, touchDeltaPosition and dragDistance from the base class.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 特殊科学 拖动 橡皮筋
/// </summary>
public class SpecialScienceDragRubber : SpecialScienceDragGameBase
{
    public Transform m_TestCarTrans;     //小车的transform组件
    private Vector2 m_CarStartPos;       //小车初试位置
    private CanvasGroup canvasGroup;    //画布组
    /// <summary>
    /// This is the right edge of the car's travel. The stopping point is this value minus
    /// distanceBoundary.
    /// </summary>
    private float limitValue = 562f;   //边界值
    [Range(100f, 500f)]
    public float distanceBoundary;    //距离边界
    /// <summary>
    /// Turn count from 0 to 6, written by OnDrag and read by OnEndDrag and InTurn.
    /// </summary>
    public int NumberOfTurns;         //圈数
    private float _numberOfTurns;     //圈数
    public Image m_specialScienceMoveCarImg; //图形
    private bool isSlideToLeft = false;  //小车是滑动向左
    public Transform m_TranTurnTips; //圈数内容的tips
    public Text m_TxtTurnValue;      //圈数值
    public Transform m_RubberBelowTurn;   //组件的圈数父物体
    public Transform m_RubberUpTurn;   //组件的圈数父物体
    private Image[] m_ImgRubberBelow;//下方圈数
    private Image[] m_ImgRubberUp;//上方圈数
    public Transform m_TxtTips;//文字
    /// <summary>
    /// Index of the next band image to hide in InTurn. It is reset to 0 when the sequence ends.
    /// </summary>
    private int count; //圈数计数器
    void Start()
    {
        m_TranTurnTips.gameObject.SetActive(false);
        canvasGroup = GetComponent<CanvasGroup>();
        // Both arrays are sized from the lower parent's child count, so the upper parent needs at
        // least as many children. ShowRubberTurnAtCarWheel indexes slots 0–5, so each parent needs
        // six.
        m_ImgRubberUp = new Image[m_RubberBelowTurn.childCount];
        m_ImgRubberBelow = new Image[m_RubberBelowTurn.childCount];
        for (int i = 0; i < m_RubberBelowTurn.childCount; i++)
        {
            m_ImgRubberUp[i] = m_RubberUpTurn.GetChild(i).GetComponent<Image>();
            m_ImgRubberBelow[i] = m_RubberBelowTurn.GetChild(i).GetComponent<Image>();
        }
    }
    void OnEnable()
    {
        // Every enable starts a new wait. After 3 s the tip text scales up to 1 over 0.5 s.
        StartCoroutine(DownTimeCountPlay());
    }

    IEnumerator DownTimeCountPlay()
    {
        yield return new WaitForSeconds(3);
        m_TxtTips.DOScale(1, 0.5f);
    }
    /// <summary>
    /// 拖动
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        //判断只有最后一个才触发
        if (m_TestCarTrans.localPosition.x!=-357)
        {
            // Winding is only allowed while the car sits exactly at its start x of -357 (an exact
            // float compare).
            return;
        }
        Vector3 _offect = eventData.position - (Vector2)transform.position;
        // The pointer's distance from the base-class offsetPos is capped at 100, so turns top out
        // at 100 / 16.6 ≈ 6.02, which truncates to 6.
        dragDistance = Vector2.Distance(offsetPos, _offect) > 100 ? 100 : Vector2.Distance(offsetPos, _offect);
        // Moving left while left of the press point winds the band.
        if (touchDeltaPosition.x < 0 && offsetPos.x >= _offect.x)
        {
            if (NumberOfTurns <= 6 && NumberOfTurns >= 0)
            {
                // For example, dragDistance 50 gives 50 / 16.6 ≈ 3.01, which truncates to 3 turns.
                // A distance is never negative, so the < 0 branch is not reached.
                _numberOfTurns = dragDistance / 16.6f;
                if (offsetPos.x >= _offect.x)
                {
                    if (_numberOfTurns >= 6)
                    {
                        NumberOfTurns = 6;
                    }
                    else if (_numberOfTurns < 0)
                    {
                        NumberOfTurns = 0;
                    }
                    else
                    {
                        NumberOfTurns = (int)_numberOfTurns;
                    }
                }
            }
        }
        else if (touchDeltaPosition.x > 0)
        {
            // Moving right unwinds. The count is still taken from the capped distance, but only
            // while the pointer stays left of the press point.
            if (NumberOfTurns <= 6 && NumberOfTurns >= 0)
            {
                _numberOfTurns = dragDistance / 16.6f;
                if (offsetPos.x >= _offect.x)
                {
                    if (_numberOfTurns < 0)
                    {
                        NumberOfTurns = 0;
                    }
                    else
                    {
                        NumberOfTurns = (int)_numberOfTurns;
                    }
                }
            }
        }
        
        // The images and the label are refreshed on every drag event, including ones that left the
        // count unchanged.
        ShowRubberTurnAtCarWheel(NumberOfTurns);
        m_TxtTurnValue.text = NumberOfTurns+"圈";      
    }

    /// <summary>
    /// 按下
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        // The start position is stored so the completion check can measure how far the car
        // travelled.
        m_CarStartPos = m_TestCarTrans.localPosition;
        m_TranTurnTips.gameObject.SetActive(true);
    }
    /// <summary>
    /// 结束拖动
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        //判断只有最后一个才触发
        if (m_TestCarTrans.localPosition.x != -357)
        {
            return;
        }
        // Input is blocked for the run and restored in the tween's OnComplete.
        canvasGroup.blocksRaycasts = false;
        m_specialScienceMoveCarImg.raycastTarget = false;
        m_TranTurnTips.gameObject.SetActive(false);
        float _limemax = 1.5f;
        float _decimal = 0.33333334f;
        // This overwrites any Inspector value, so the stopping point is always 562 - 180 = 382.
        distanceBoundary = 180;
        m_TxtTurnValue.text = "0圈";
        // Acceleration a = 2·(357 + 562 − 180) / 1.5² = 1478 / 2.25 ≈ 656.9. With this value,
        // covering the full 739 units from -357 to 382 takes 1.5 s.
        float _triangle = 2 * (Mathf.Abs(-357) + limitValue - distanceBoundary) / (_limemax * _limemax);
        // Time is turns/3. For 3 turns, t = 1, giving -357 + 656.9/2 ≈ -28.6. For 6 turns, t = 2,
        // giving about 956.8, which is clamped to 382.
        float _targetpos = m_TestCarTrans.localPosition.x + _triangle * (NumberOfTurns * _decimal) * (NumberOfTurns * _decimal) / 2;   // X = X0 + V0 t + at^2 / 2
        if (_targetpos >= limitValue - distanceBoundary)
        {
            _targetpos = limitValue - distanceBoundary;
        }
        float _distance = _targetpos + Mathf.Abs(m_TestCarTrans.localPosition.x);
        // Time from the distance: 3 turns gives √(2·328.4/656.9) = 1 s, 6 turns gives 1.5 s, and 0
        // turns gives a zero-length tween.
        float _delaydurition = Mathf.Sqrt(2 * (_distance) / _triangle); // t = √(2(X-X0)/a)
        // The band images are removed at the same time as the car moves.
        StartCoroutine(InTurn());
        
        m_TestCarTrans.DOLocalMoveX(_targetpos, _delaydurition).SetEase(Ease.InOutSine).OnComplete(delegate {
            //小车位移
            float _carMoveDistance = Mathf.Abs(m_CarStartPos.x - m_TestCarTrans.localPosition.x);
            // 3 turns travel about 328 units and pass this threshold. 2 turns travel about 146 and
            // do not.
            if (_carMoveDistance>=297) //阀值
            {
                VLog.LogError("完成--"+ _carMoveDistance);
                SpecialSienceCarManager.instance.SuccessEffect();
            }
            // After the run the car is no longer at -357, so OnDrag and OnEndDrag return early
            // until it is moved back.
            canvasGroup.blocksRaycasts = true;
            m_specialScienceMoveCarImg.raycastTarget = true;
        });
    }
    /// <summary>
    /// 组件上的圈数显示-----根据圈数值判断
    /// </summary>
    /// <param name="number">圈数值</param>
    public void ShowRubberTurnAtCarWheel(int number)
    {
        //显示 组件上的圈数-----根据圈数值判断
        for (int i = 0; i < 6; i++)//六个橡皮圈圈
        {
            // Shows the first `number` band pairs and hides the rest. For example, 3 shows slots
            // 0, 1 and 2.
            if (i <= number - 1)
            {
                m_ImgRubberBelow[i].gameObject.SetActive(true);
                m_ImgRubberUp[i].gameObject.SetActive(true);
            }
            else
            {
                m_ImgRubberBelow[i].gameObject.SetActive(false);
                m_ImgRubberUp[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Hides one band pair every 0.2 s until count reaches NumberOfTurns. With 0 turns the loop
    /// hides nothing and ends after one wait.
    /// </summary>
    IEnumerator InTurn()
    {
        do
        {
            if (count <= NumberOfTurns-1)
            {
                m_ImgRubberBelow[count].gameObject.SetActive(false);
                m_ImgRubberUp[count].gameObject.SetActive(false);
                count++;
                VLog.LogError("count--" +count);
            }
            yield return new WaitForSeconds(0.2f);
        }
        while (count <= NumberOfTurns-1);
        count = 0;
    }
}
