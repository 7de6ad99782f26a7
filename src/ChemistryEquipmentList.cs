/*
 * Builds the equipment panel. Start collects the ITargetMove component of each object in Targets.
 * Then one EquipmentItem copy per target is added under ItemsContents, labelled with the target
 * object's name, and activated.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChemistryEquipmentList : MonoBehaviour
{
    public EquipmentItem m_EquipmentItemTarget;
    public GameObject ItemsContents;

    public List<ITargetMove> m_Targets = new List<ITargetMove>();
    public List<GameObject> Targets = new List<GameObject>();
    void Start()
    {
        for (int i = 0; i < Targets.Count; i++)
        {
            // m_Targets must be filled before InitChemistryEquipmentList runs, because that method
            // iterates this list.
            m_Targets.Add(Targets[i].GetComponent<ITargetMove>());
        }
        InitChemistryEquipmentList();
    }

    public void InitChemistryEquipmentList()
    {
        int count = m_Targets.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject btndemo = UIHelper.AddUIChild(m_EquipmentItemTarget.gameObject, ItemsContents);
            btndemo.GetComponent<EquipmentItem>().InitEquipmentItem(m_Targets[i], m_Targets[i].Target().name);
            btndemo.gameObject.SetActive(true);
        }
    }
}
