/*
 * Drives a lever-balance experiment in the UI. Start restores the fine-adjust slider values, and
 * each slider change rotates the beam by 1.5 degrees per unit of difference between the two
 * sliders; once both sliders match, they lock and the weight slots open. Weights come from one
 * object pool per entry of m_Wight, and each Equilibrium event rotates the beam from the two
 * sides' lever values. When a rotation ends with equal, non-zero values on both sides, num counts
 * a successful measurement and the weight and arm labels are shown. The third success passes the
 * values to the result table and shows the final buttons.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using ObjectPoolSystem;

public class TDRotation : MonoBehaviour
{
    /// <summary>刻度线长度</summary>
    [Range(0, 25)]
    public int m_LeverLenght = 25;

    private Image image;

    /// <summary>左侧微调</summary>
    public Slider m_sliderLeft;
    /// <summary>右侧微调</summary>
    public Slider m_sliderRight;

    public float RotationAngle;

    /// <summary>左边杠杆数值</summary>
    public LeverValueManager m_LeftLeverValue;
    /// <summary>右边杠杆数值</summary>
    public LeverValueManager m_RightLeverValue;

    /// <summary>左右杠杆力臂比</summary>
    [HideInInspector]
    public float m_fvalue;

    public List<PhyUIDrag> m_Wight = new List<PhyUIDrag>();
    public Transform trans_WightItemContainer;

    private GameObject[] m_PhyUIDragName;
    [HideInInspector]
    public string[] m_NameList;

    private List<string> tabInfo = new List<string>();

    public PhyTableManager m_phyTableManager;

    public GameObject m_AllButton;
    /// <summary>重新开始</summary>
    public Button m_BtnRestart;
    public Text m_TextGuide;

    public GameObject m_FailEffect;
    public GameObject m_TxtEffect;
    public GameObject m_SuccessEffect;
    /// <summary>砝码回收</summary>
    public GameObject m_WeightRecyle;
    /// <summary>返回界面</summary>
    public Button m_BtnBackInterface;

    /// <summary>
    /// Slider values read in Start, used by ReStartInterface to put the sliders back.
    /// </summary>
    private int rvalue, lvalue;

    /// <summary>错误提示</summary>
    [HideInInspector]
    public bool isShowError = true;

    /// <summary>左杠杆砝码左边提示框</summary>
    public RectTransform m_WeightFrameL;
    /// <summary>右杠杆砝码左边提示框</summary>
    public RectTransform m_WeightFrameR;
    /// <summary>查找杠杆左边提示框</summary>
    public RectTransform m_LeverLenghtL;
    /// <summary>查找杠杆右边提示框</summary>
    public RectTransform m_LeverLenghtR;


    public int TotalLenghtRight
    {
        get
        {
            // The slider value is truncated to an int, so 2.7 counts as 2.
            return m_LeverLenght + (int)m_sliderRight.value;
        }
    }

    public int TotalLenghtLeft
    {
        get
        {
            return m_LeverLenght + (int)m_sliderLeft.value;
        }
    }

    public Button btn_Restart;
    public Transform m_WightPool;
    private CObjectPoolManager<PhyUIDrag>[] wightDragItemPool;
    private void Awake()
    {
        // GetName must run first. CreateUI loops over m_NameList, so the container's children have
        // to be captured before it adds anything, and it indexes one pool per name, so there must
        // not be more names than m_Wight entries.
        GetName();

        //初始化砝码对象池
        wightDragItemPool = new CObjectPoolManager<PhyUIDrag>[m_Wight.Count];
        for (int i = 0; i < m_Wight.Count; i++)
        {
            wightDragItemPool[i] = new CObjectPoolManager<PhyUIDrag>();
            // Pool i is parented under a name ending in (i+1)*5, so indices 0 to 3 give 5, 10, 15
            // and 20. FreeWight and ClearAllGame pick pools 1 to 3 by the "10", "15" or "20" in an
            // item's name and send everything else to pool 0.
            wightDragItemPool[i].InitPool(m_Wight[i], 10, 64, m_WightPool, string.Format("_WightParent{0}", (i + 1) * 5));
        }
        CreateUI();

        m_AllButton.SetActive(false);
    }

    void Start()
    {
        btn_Restart.gameObject.SetActive(false);

        m_WeightRecyle.SetActive(false);

        m_TxtEffect.transform.localScale = Vector3.zero;
        // Every Equilibrium event recomputes the tilt through RotaionByLever; OnDestroy removes
        // this listener.
        Singleton<EventMgr>.GetInst().AddEventListener(EventDefine.Equilibrium, RotaionByLever);

        image = this.GetComponent<Image>();
        RotationAngle = image.rectTransform.rotation.z;

        // Values are assigned before the listeners below are added, so restoring them does not
        // trigger SliderRotation.
        m_sliderRight.value = rvalue = PhyExperime.instance.m_sliderRightValue;
        m_sliderLeft.value = lvalue = PhyExperime.instance.m_sliderLeftValue;
        LeverRotation(AngleValue());

        var m_sliderRImg = m_sliderRight.transform.GetChild(3).GetComponent<Image>();
        var m_sliderLImg = m_sliderLeft.transform.GetChild(3).GetComponent<Image>();
        m_sliderRight.onValueChanged.AddListener((float value) =>
        {
            SliderRotation(AngleValue());
            // The first change to either slider hides the fourth child image of both sliders.
            m_sliderRImg.gameObject.SetActive(false);
            m_sliderLImg.gameObject.SetActive(false);
        });

        m_sliderLeft.onValueChanged.AddListener((float value) =>
        {
            SliderRotation(AngleValue());
            m_sliderRImg.gameObject.SetActive(false);
            m_sliderLImg.gameObject.SetActive(false);
        });

        m_BtnRestart.onClick.AddListener(() =>
        {
            ReStartInterface();
        });

        m_BtnBackInterface.onClick.AddListener(() =>
        {
            ReStartInterface();
            m_TxtEffect.transform.localScale = Vector3.zero;
        });

        btn_Restart.onClick.AddListener(() =>
        {
            m_phyTableManager.InitInfo(tabInfo);
            // Restart zeroes num, so it is reloaded from the table manager's counter right after.
            Restart();
            num = m_phyTableManager.i;
        });
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    private void ReStartInterface()
    {
        Restart();
        m_phyTableManager.ResStart();
        m_sliderRight.value = rvalue;
        m_sliderLeft.value = lvalue;
        
        LeverRotation(AngleValue());

        m_sliderRight.interactable = true;
        m_sliderLeft.interactable = true;
        m_TextGuide.text = "<color=#FFFFFF00> w</color>拖动带刻度的杠杆支架，将杠杆支架放在水平桌面上，并调节杠杆平衡。";
        // Weight slots stay locked until the sliders are balanced again in SliderRotation.
        m_LeftLeverValue.LockALLSlot();
        m_RightLeverValue.LockALLSlot();

        isShowError = true;
        isAdjustmentBalance = false;
    }
    /// <summary>
    /// 获取预制体名称
    /// </summary>
    public void GetName()
    {
        m_PhyUIDragName = new GameObject[trans_WightItemContainer.childCount];
        m_NameList = new string[trans_WightItemContainer.childCount];
        for (int i = 0; i < m_PhyUIDragName.Length; i++)
        {
            m_PhyUIDragName[i] = trans_WightItemContainer.GetChild(i).gameObject;
            m_NameList[i] = m_PhyUIDragName[i].name;
        }
    }

    /// <summary>
    /// 清除场景内所有砝码
    /// </summary>
    public void ClearAllGame()
    {
        int childCount = trans_WightItemContainer.childCount;
        PhyUIDrag[] phys = new PhyUIDrag[childCount];
        // Children are collected first, so freeing items cannot shift the indices that are still
        // being read.
        for (int i = 0; i < childCount; i++)
        {
            phys[i] = trans_WightItemContainer.GetChild(i).GetComponent<PhyUIDrag>();
        }

        for (int i = 0; i < childCount; i++)
        {
            // "10" is tested first, so a name containing both "10" and "15" goes to pool 1.
            if (phys[i].name.Contains("10"))
            {
                wightDragItemPool[1].Free(phys[i]);
            }
            else if (phys[i].name.Contains("15"))
            {
                wightDragItemPool[2].Free(phys[i]);
            }
            else if (phys[i].name.Contains("20"))
            {
                wightDragItemPool[3].Free(phys[i]);
            }
            else
            {
                wightDragItemPool[0].Free(phys[i]);
            }      
        }
    }

    /// <summary>
    /// 释放砝码
    /// </summary>
    /// <param name="Wight"></param>
    public void FreeWight(GameObject Wight)
    {
        if(Wight == null)
        {
            return;
        }
        PhyUIDrag phyUIDrag = Wight.GetComponent<PhyUIDrag>();
        // The weight is reset through InitWight before it returns to its pool.
        phyUIDrag.InitWight();
        if (phyUIDrag.name.Contains("10"))
        {
            wightDragItemPool[1].Free(phyUIDrag);
        }
        else if (phyUIDrag.name.Contains("15"))
        {
            wightDragItemPool[2].Free(phyUIDrag);
        }
        else if (phyUIDrag.name.Contains("20"))
        {
            wightDragItemPool[3].Free(phyUIDrag);
        }
        else
        {
            wightDragItemPool[0].Free(phyUIDrag);
        }
    }
    /// <summary>
    /// 创建砝码
    /// </summary>
    public void CreateUI()
    {
        for (int i = 0; i < m_NameList.Length; i++)
        {

            PhyUIDrag phyUIDrag = wightDragItemPool[i].Allocate();
            if (phyUIDrag == null)
            {
                // A null allocation stops the loop, so any later pools put no item into the
                // container.
                return;
            }
            phyUIDrag.transform.SetParent(trans_WightItemContainer);
            phyUIDrag.gameObject.SetActive(true);
            phyUIDrag.transform.localScale = Vector3.one;
            phyUIDrag.m_TDRotation = this;
            phyUIDrag.m_Parent = trans_WightItemContainer;
        }
    }

    /// <summary>是否调节平衡</summary>
    public bool isAdjustmentBalance;
    /// <summary>
    /// 微调扳手调节杠杆的平衡
    /// </summary>
    /// <param name="angle"></param>
    public void SliderRotation(float angle)
    {
        // Cleared before each tween and set again only if the sliders are equal when the 2 second
        // tween finishes.
        isAdjustmentBalance = false;
        image.rectTransform.DOLocalRotate(new Vector3(0, 0, angle), 2f, RotateMode.Fast).SetEase(Ease.Flash).OnComplete(() =>
        {
            // Equal slider values mean zero tilt: both at 3 gives an AngleValue of 0. The sliders
            // then lock and the weight slots open.
            if (m_sliderRight.value == m_sliderLeft.value)
            {
                isAdjustmentBalance = true;
                m_sliderRight.interactable = false;
                m_sliderLeft.interactable = false;
                m_LeftLeverValue.UnLockSlot();
                m_RightLeverValue.UnLockSlot();
                m_TextGuide.text = "在杠杆左右两边分别挂上钩码，移动钩码悬挂的位置，使杠杆再次平衡。";
                isShowError = false;
            }
        });
    }
    /// <summary>
    /// 扳动调节杠杆的平衡
    /// </summary>
    /// <param name="angle"></param>
    public void LeverRotation(float angle)
    {
        float duration = 3f;
        RotationAngle = angle;
        // Clamped to plus or minus 30 degrees: 45 becomes 30 and -40 becomes -30.
        if (RotationAngle > 30)
        {
            RotationAngle = 30f;
        }
        else if (RotationAngle < -30)
        {
            RotationAngle = -30f;
        }

        // Small angles use a 2 second tween instead of 3, so 8 degrees takes 2 seconds and 20
        // degrees takes 3.
        if (Mathf.Abs(RotationAngle) < 10)
        {
            duration = 2;
        }
        // Any running tween is killed, so only the latest target angle completes and runs the
        // balance check.
        if (t != null)
        {
            t.Kill();
        }
        t = image.rectTransform.DOLocalRotate(new Vector3(0, 0, RotationAngle), duration, RotateMode.Fast).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            // A measurement counts only when both sides have equal, non-zero lever values; two
            // empty sides at 0 and 0 do not count.
            if (m_LeftLeverValue.GetLeverValue() == m_RightLeverValue.GetLeverValue() && m_LeftLeverValue.GetLeverValue() != 0 && m_RightLeverValue.GetLeverValue() != 0)
            {
                num++;

                m_SuccessEffect.transform.DOScale(1, 1).OnComplete(() =>
                {
                    m_SuccessEffect.transform.DOScale(0, 0.8f);
                });

                // A fresh list holds the lever value and length value from the first table entry
                // of the left side, then the same two values for the right side.
                tabInfo = new List<string>();

                Lever_value lever_LValue = m_LeftLeverValue.GetLeverTableValue()[0];  //左侧数值
                Lever_value lever_RValue = m_RightLeverValue.GetLeverTableValue()[0]; //右侧数值
                tabInfo.Add(lever_LValue.leverValue.ToString());
                tabInfo.Add(lever_LValue.lenghtValue.ToString());
                tabInfo.Add(lever_RValue.leverValue.ToString());
                tabInfo.Add(lever_RValue.lenghtValue.ToString());

                VLog.LogError("count---" + num);

                ShowWeightTips();
                m_LeftLeverValue.LockALLSlot();
                m_RightLeverValue.LockALLSlot();

                // After the first success, the guide text switches to the instruction to record
                // F1, L1, F2 and L2.
                if (num == 1)
                {
                    isShowError = true;

                    m_TxtEffect.transform.DOScale(0, 0.5f);
                    m_TextGuide.text = "<color=#FFFFFF00>w</color>记录并测量此时杠杆的动力（F1）、动力臂（L1）、阻力（F2）和阻力臂（L2）。";
                }

                // The third success passes this measurement's four values to the table, clears the
                // guide, shows the final buttons and resets num to 0; the first and second
                // successes show the restart button instead.
                if (num >= 3)
                {
                    //表格显示最终数据
                    m_phyTableManager.InitInfo(tabInfo);

                    m_TextGuide.text = "";
                    m_AllButton.SetActive(true);
                    num = 0;
                }
                else
                {
                    btn_Restart.gameObject.SetActive(true);
                }

                VLog.LogError("完成测量--平衡啦啦啦啦啦啦");
            }
        });

        //抛出事件
        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.ObserverTableFinish);
    }
    private Tween t;
    private int num;

    /// <summary>
    /// 重新设置杠杆和砝码
    /// </summary>
    public void Restart()
    {
        //再来测3次，数据如下表所示
        m_TextGuide.text = string.Format("<color=#FFFFFF00>w</color>改变动力和阻力大小，仿照上述方法再做{0}次并将测得的数据填入表中。",3-num);
        m_LeftLeverValue.Restart();
        m_RightLeverValue.Restart();

        btn_Restart.gameObject.SetActive(false);

        m_WeightFrameL.DOScale(0, 0.5f);
        m_WeightFrameR.DOScale(0, 0.5f);

        m_LeverLenghtL.DOScale(0, 0.5f);
        m_LeverLenghtR.DOScale(0, 0.5f);
        num = 0;
    }

    /// <summary>
    /// 完成测试后 显示砝码提示框
    /// </summary>
    public void ShowWeightTips()
    {
        //左侧砝码位置信息
        m_WeightFrameL.anchoredPosition = m_LeftLeverValue.GetLeverPostion();
        // Frame height is 40 per unit of GetNumValue, so 3 gives 120.
        m_WeightFrameL.sizeDelta = new Vector2(5, m_LeftLeverValue.GetNumValue() * 40);
        m_WeightFrameL.DOScale(1, 0.5f);
        m_WeightFrameL.GetChild(0).GetComponent<Text>().text = "F1="+m_LeftLeverValue.GetWeightValue()+"N";

        //右侧砝码位置信息
        m_WeightFrameR.anchoredPosition = m_RightLeverValue.GetLeverPostion();
        m_WeightFrameR.sizeDelta = new Vector2(5, m_RightLeverValue.GetNumValue() * 40);
        m_WeightFrameR.DOScale(1, 0.5f);
        m_WeightFrameR.GetChild(0).GetComponent<Text>().text = "F2=" + m_RightLeverValue.GetWeightValue() + "N";

        //左侧杠杆距离位置信息
        m_LeverLenghtL.anchoredPosition = new Vector2(0, 10);
        // Bar width is the absolute x of the weight position, so -150 and 150 both give 150.
        m_LeverLenghtL.sizeDelta = new Vector2(Mathf.Abs(m_LeftLeverValue.GetLeverPostion().x), 20);
        m_LeverLenghtL.DOScale(1, 0.5f);
        m_LeverLenghtL.GetChild(0).GetComponent<Text>().text = "L1=" + m_LeftLeverValue.GetLenght() + "cm";

        //右侧杠杆距离位置信息
        m_LeverLenghtR.anchoredPosition = new Vector2(0, 10);
        m_LeverLenghtR.sizeDelta = new Vector2(Mathf.Abs(m_RightLeverValue.GetLeverPostion().x), 20);
        m_LeverLenghtR.DOScale(1, 0.5f);
        m_LeverLenghtR.GetChild(0).GetComponent<Text>().text = "L2=" + m_RightLeverValue.GetLenght() + "cm";
    }

    /// <summary>
    /// 获取左右F*L数值
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public int FLValue(int value)
    {
        // Uses only the fixed m_LeverLenght and not the sliders: 25 times 2 gives 50.
        return m_LeverLenght * value;
    }
    /// <summary>
    /// 获取左右L数值
    /// </summary>
    /// <returns></returns>
    public float AngleValue()
    {
        int tempValue;
        // m_LeverLenght cancels out, so the angle is 1.5 times the truncated left slider value
        // minus the right one; left 3 and right 1 give 3 degrees.
        tempValue = TotalLenghtLeft - TotalLenghtRight;
        VLog.LogError((tempValue * 1.5f));
        return tempValue * 1.5f;
    }

    /// <summary>
    /// 监听事件 调节平衡
    /// </summary>
    public void RotaionByLever()
    {
        // Lever values 6 and 4 with m_fvalue 2 give 4 degrees; the unclamped value is kept in
        // uiDragValue before LeverRotation clamps it.
        float value = (m_LeftLeverValue.GetLeverValue() - m_RightLeverValue.GetLeverValue()) * m_fvalue;
        uiDragValue = value;
        LeverRotation(value);
    }
    [HideInInspector]
    public float uiDragValue;

    private void OnDestroy()
    {
        Singleton<EventMgr>.GetInst().RemoveEventListener(EventDefine.Equilibrium, RotaionByLever);
    }
}
