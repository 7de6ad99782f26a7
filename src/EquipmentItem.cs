/*
 * One entry of ChemistryEquipmentList: the list copies this template once per piece of equipment and
 * hands each copy its target; the entry keeps the target and shows its name on its label.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentItem : MonoBehaviour
{
    public ITargetMove m_Target;

    public void InitEquipmentItem(ITargetMove target, string name)
    {
        m_Target = target;
        Text label = GetComponentInChildren<Text>(true);
        if (label != null)
        {
            label.text = name;
        }
    }
}
