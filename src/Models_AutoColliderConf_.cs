/*
 * Plain data holder of editable defaults for one knowledge-point model entry, with no behavior of
 * its own.
 */
using UnityEngine;
/// <summary>
/// Serializable lets Unity save these public fields and show them in the Inspector when the class
/// is a field of a component.
/// </summary>
[System.Serializable]
public class Models_AutoColliderConf_
{
    [Tooltip("知识点模型顺序")]
    public int Index = 1;
    [Tooltip("知识点模型顺序Str")]
    public string IndexStr = "1/2";
    [Tooltip("生成模型父物体名称")]
    public string GenObjName = "";
    [Tooltip("标题")]
    public string Titel = "";
    [Tooltip("生成角度")]
    public int Angle = 360;
    [Tooltip("生成角度增量大小")]
    public int OffsetAngle = 10;
    [Tooltip("生成圆的半径")]
    public float radius = 0.7f;
    [Tooltip("碰撞体大小")]
    public Vector3 Scale = new Vector3(0.1f, 0.1f, 0.1f);
    [Tooltip("父级Position")]
    public Vector3 p_TransPo = Vector3.zero;
    [Tooltip("父级Rotation")]
    public Vector3 p_TransRo = Vector3.zero;
    public bool isIntOrStr = true;
}
