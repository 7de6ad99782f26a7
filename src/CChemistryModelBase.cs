/*
 * Base component that holds a model's name and numeric ID.
 */
using UnityEngine;

public class CChemistryModelBase : MonoBehaviour
{
    public string m_strName = "";
    public int m_nID = 0;
}
