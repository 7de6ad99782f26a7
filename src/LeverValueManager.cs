/*
 * Reads the weight slots under m_Parent, where each child carries a PhyUISlot and a CanvasGroup,
 * to report what hangs on one side of the lever, and switches which slots accept raycasts. Start
 * sizes lever_Value to the child count. GetLeverPostion, GetWeightValue and GetLeverValue refill
 * that array from the slots. GetLeverTableValue and GetLenght only read what the last refill left,
 * so one of the refilling methods must run first. GetLeverValue also caches the moment in m_Value,
 * which LockOtherSlot then reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeverValueManager : MonoBehaviour
{
    public Transform m_Parent;
    /// <summary>
    /// Lever_value is a class, so after a refill each entry refers to the slot's own live object;
    /// entries are null until the first refill.
    /// </summary>
    private Lever_value[] lever_Value;

    public int m_Value;
    public bool LeverDirection
    {
        get;set;
    }

    private void Start()
    {
       
       // The length is fixed here, so slots added under m_Parent after Start are never read.
       lever_Value = new Lever_value[m_Parent.childCount];

    }

    /// <summary>
    /// Returns the first occupied slot's position, lowered by 10 units; if no slot holds weight it
    /// returns the zero vector.
    /// </summary>
    public Vector2 GetLeverPostion()
    {
        Vector2 vector2 = Vector2.zero;
        for (int i = 0; i < lever_Value.Length; i++)
        {
            lever_Value[i] = m_Parent.GetChild(i).GetComponent<PhyUISlot>().m_LeverValue;
            if (lever_Value[i].leverValue > 0)
            {
                vector2 = new Vector2(lever_Value[i].leverPos.x, lever_Value[i].leverPos.y-10);
                break;
            }

        }
        return vector2;
    }

    /// <summary>
    /// Has no break, so the last occupied slot wins; slot totals 0, 20, 0, 30 give 30.
    /// </summary>
    public int GetWeightValue()
    {
        int weightValue = 0;
        for (int i = 0; i < lever_Value.Length; i++)
        {
            lever_Value[i] = m_Parent.GetChild(i).GetComponent<PhyUISlot>().m_LeverValue;
            if (lever_Value[i].leverValue > 0)
            {
                weightValue = lever_Value[i].leverValue;
            }

        }
        return weightValue;
    }

    /// <summary>
    /// Adds weight × length over the occupied slots: 20 at length 2 plus 10 at length 3 gives 70.
    /// </summary>
    public int GetLeverValue()
    {
        m_Value = 0;
        for (int i = 0; i < lever_Value.Length; i++)
        {
            lever_Value[i] = m_Parent.GetChild(i).GetComponent<PhyUISlot>().m_LeverValue;
            if (lever_Value[i].leverValue > 0)
            {
                m_Value += lever_Value[i].Value;
            }
        }
        return m_Value;
    }

    /// <summary>
    /// The break means the list never holds more than one entry, the first occupied slot.
    /// </summary>
    public List<Lever_value> GetLeverTableValue()
    {
        List<Lever_value> m_Lever_Values = new List<Lever_value>();
        for (int i = 0; i < lever_Value.Length; i++)
        {
            if (lever_Value[i].leverValue > 0)
            {
                m_Lever_Values.Add(lever_Value[i]);       
                Debug.LogError("--长度--" + lever_Value[i].lenghtValue + "--数量--" + lever_Value[i].leverNum + "--值--" + lever_Value[i].leverValue);
                break;
            }
        }
        return m_Lever_Values;
    }

    /// <summary>
    /// With m_Value at 0, every slot opens. Otherwise only slots already holding a weight accept
    /// raycasts, so weights can be added to a used slot but not to another one on this side.
    /// </summary>
    public void LockOtherSlot()
    {
        for (int i = 0; i < lever_Value.Length; i++)
        {
            if (m_Value == 0)
            {
                m_Parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
            else
            {
                if (m_Parent.GetChild(i).GetComponent<PhyUISlot>().m_LeverValue.leverNum >= 1)
                {
                    m_Parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = true;
                }
                else
                {
                    m_Parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = false;
                }
            }

        }
    }

    /// <summary>
    /// Chooses the index from the last refilled array but reads the length live from the slot; it
    /// returns 0 when no slot is occupied.
    /// </summary>
    public int GetLenght()
    {
        int lever = 0;
        for (int i = 0; i < lever_Value.Length; i++)
        {
            if (lever_Value[i].leverValue > 0)
            {

                lever = m_Parent.GetChild(i).GetComponent<PhyUISlot>().m_LeverValue.lenghtValue;
                break;
            }
        }
        return lever;
    }

    /// <summary>
    /// Counts the weights in every slot, read live, so it does not depend on a refill.
    /// </summary>
    public int GetNumValue()
    {
        int num = 0;
        for (int i = 0; i < lever_Value.Length; i++)
        {
            num += m_Parent.GetChild(i).GetComponent<PhyUISlot>().m_LeverValue.leverNum;
        }

        return num;

    }

    public void LockALLSlot()
    {
        for (int i = 0; i < lever_Value.Length; i++)
        {
            m_Parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
    }
    public void UnLockSlot()
    {
        for (int i = 0; i < lever_Value.Length; i++)
        {
            m_Parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = true;
        }
    }

    /// <summary>
    /// Empties and reopens every slot and zeroes m_Value, then raises Equilibrium so that listeners
    /// recompute from the cleared state.
    /// </summary>
    public void Restart()
    {
        m_Value = 0;
        for (int i = 0; i < lever_Value.Length; i++)
        {
            m_Parent.GetChild(i).GetComponent<CanvasGroup>().blocksRaycasts = true;
            m_Parent.GetChild(i).GetComponent<PhyUISlot>().ClearAllWeight();
        }
        Singleton<EventMgr>.GetInst().EventTrigger(EventDefine.Equilibrium);
    }
}
