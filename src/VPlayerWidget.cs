/*
 * Shows and hides groups of other VPlayerWidget objects in response to the pointer. Entering or
 * leaving this widget starts a delayed coroutine. That coroutine activates or deactivates the
 * linked lists, but skips any widget the pointer is over, which each widget records in its own
 * touching_ flag for the others to read. While the pointer stays over this widget, a second
 * coroutine can close another list after enterOvertime_ seconds. Separately, Update tracks whether
 * the mouse is still: a move opens one list, and resting afterwards closes another once
 * mouseStayTimer_ reports its time has passed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// 角色操作控件(带Toggle功能)
/// </summary>
public class VPlayerWidget : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{

    /// <summary>
    /// 需要诱发的组件列表(与对方功能相反)
    /// </summary>
    public List<VPlayerWidget> needToggles_;

    /// <summary>
    /// Activated only when the pointer enters, while needToggles_ follows both enter and exit.
    /// </summary>
    public List<VPlayerWidget> needOpens_;

    /// <summary>
    /// Deactivated only when the pointer leaves.
    /// </summary>
    public List<VPlayerWidget> needCloses_;

    /// <summary>
    /// Deactivated after the pointer has stayed over this widget for enterOvertime_ seconds.
    /// </summary>
    public List<VPlayerWidget> enterOvertimeCloses_;

    /// <summary>
    /// Activated on the first frame the mouse moves after being still; mouseEndOvertimeCloses_ are
    /// deactivated once the mouse has then rested long enough.
    /// </summary>
    public List<VPlayerWidget> mouseBeginOpens_;
    public List<VPlayerWidget> mouseEndOvertimeCloses_;

    /// <summary>
    /// 退出时延时
    /// </summary>
    public float closeWaitSec_ = 0.5f;

    /// <summary>
    /// 保持该UI的显示(即鼠标放上去超过这个时间)
    /// </summary>
    public float enterOvertime_ = 1.5f;

    /// <summary>
    /// Open Overtime
    /// </summary>
    public float openWaitSec_;

    //鼠标是否处于该控件上
    private bool touching_;

    //进入时间
    private float enterTime_;

    //移动进入会话
    private Coroutine cEnterOvertime_;

    /// <summary>
    /// Advanced only on frames where mouseStay_ is true, so its count builds while the mouse rests
    /// and restarts with each new movement.
    /// </summary>
    private VTimer mouseStayTimer_ = new VTimer(2.0f);

    private bool mouseStay_;

    private Vector3 stayPos_;

    private bool canMouseStayOvertimeExecute_;

    /// <summary>
    /// True once more real time than enterOvertime_ has passed since the last enter; e.g. entering
    /// at 10.0 with 1.5 reads true after 11.5.
    /// </summary>
    public bool IsEnterOvertime { get { return (Time.realtimeSinceStartup - enterTime_) > enterOvertime_; } }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
        touching_ = true;
        // Toggle runs StopAllCoroutines, so it must come before TryWaitEnterOvertime; in the other
        // order the new overtime coroutine would be stopped at once.
        Toggle(true, openWaitSec_);

        enterTime_ = Time.realtimeSinceStartup;
        TryWaitEnterOvertime();

    }

    /// <summary>
    /// enter的条件下，时间到了则关闭缓存
    /// </summary>
    void TryWaitEnterOvertime()
    {
        if(enterOvertimeCloses_ != null && enterOvertimeCloses_.Count > 0)
        {
            if (cEnterOvertime_ != null)
            {
                StopCoroutine(cEnterOvertime_);
                cEnterOvertime_ = null;
            }

            // Any earlier wait is stopped first, so only one overtime countdown runs at a time.
            cEnterOvertime_ = StartCoroutine(rWaitEnterOvertime());
        }

    }

    IEnumerator rWaitEnterOvertime()
    {
        yield return new WaitForSeconds(enterOvertime_);
        foreach (VPlayerWidget vpw in enterOvertimeCloses_)
        {
            if(!vpw.touching_)
                vpw.gameObject.SetActive(false);

        }

        cEnterOvertime_ = null;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        touching_ = false;
        // StopAllCoroutines inside Toggle also cancels a pending enter-overtime close, so
        // enterOvertimeCloses_ close only if the pointer stays for the full wait.
        Toggle(false, closeWaitSec_);
    }

    public void Toggle(bool toggle , float sec)
    {
        // A new enter or exit cancels a delayed toggle that has not fired yet, so a quick
        // in-and-out applies only the last request.
        StopAllCoroutines();
        StartCoroutine(rToggle(toggle, sec));
    }

    public IEnumerator rToggle(bool toggle, float sec)
    {
        // With sec of zero or less there is no yield, so the changes below happen within the
        // StartCoroutine call.
        if (sec > 0)
            yield return new WaitForSeconds(sec);

        //Open和Close都需要执行的！

        if (needToggles_ != null)
        {
            foreach (VPlayerWidget vpw in needToggles_)
            {
                //只有非touch状态可以变化
                if (!vpw.touching_)
                    vpw.gameObject.SetActive(toggle);

            }
        }

        if (toggle)
        {
            if (needOpens_ != null)
            {
                foreach (VPlayerWidget vpw in needOpens_)
                {
                    if (!vpw.touching_)
                        vpw.gameObject.SetActive(toggle);
                }
            }
        }
        else
        {
            if (needCloses_ != null)
            {
                foreach (VPlayerWidget vpw in needCloses_)
                {
                    if (!vpw.touching_)
                        vpw.gameObject.SetActive(toggle);

                }
                }
        }
    }

    void Update()
    {
        if (mouseStay_)
        {
            Vector3 _delta =  Input.mousePosition - stayPos_;

            if (_delta.sqrMagnitude > 0)
            {
                //移动退出的条件触发
                mouseStay_ = false;

                //移动触发的激活项
                if(mouseBeginOpens_ != null && mouseBeginOpens_.Count > 0)
                {
                    foreach (VPlayerWidget vpw in mouseBeginOpens_)
                    {
                        vpw.gameObject.SetActive(true);
                    }
                }

                mouseStayTimer_.Reset();
                canMouseStayOvertimeExecute_ = true;           

            }

            // This check sits inside the mouseStay_ branch, so the timer advances only while the
            // mouse is still.
            if (canMouseStayOvertimeExecute_)
            {
                if (mouseStayTimer_.Check(Time.deltaTime))
                {
                    //条件触发！
                    canMouseStayOvertimeExecute_ = false;

                    //移动触发的闭合控件
                    if (mouseEndOvertimeCloses_ != null && mouseEndOvertimeCloses_.Count > 0)
                    {
                        foreach (VPlayerWidget vpw in mouseEndOvertimeCloses_)
                        {
                            vpw.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            // Zero raw deltas on both axes mark the start of a rest; the position is kept so later
            // frames can detect movement by comparing it to Input.mousePosition.
            float x = Input.GetAxis("Mouse X");
            float y = Input.GetAxis("Mouse Y");
            if (x == 0 && y == 0)
            {
                mouseStay_ = true;
                stayPos_ = Input.mousePosition;
            }
        }
        
    }
}
