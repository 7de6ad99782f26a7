/*
 * Base for draggable caps. It implements ITargetMove with empty virtual hooks for subclasses,
 * returns its own GameObject and m_strName, and holds the start and end callbacks that subclasses
 * invoke.
 */
using System;
using UnityEngine;

public class ChemistryItemCap : MonoBehaviour, ITargetMove {
    
    public string m_strName = "";
    public string m_strID = "";
    public Action StartMoveCallback;
    public Action EndMoveCallback;
    public Texture2D HoldCursorImg;
        
    public virtual void StartMove()
    {
    }

    public virtual void EndMove()
    {
    }

    public virtual void InitTarget()
    {
    }

    public virtual void RestTarget()
    {
    }

    public GameObject Target()
    {
        return gameObject;
    }

    public string GetName()
    {
        return m_strName;
    }
}
