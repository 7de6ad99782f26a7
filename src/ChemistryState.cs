#pragma warning disable 0649

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 化学状态数据
/// </summary>
[Serializable]
public class ChemistryState
{
    /// <summary>
    /// 状态的集合
    /// </summary>
    public List<eChemistryItemType> States;
}
