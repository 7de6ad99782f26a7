using UnityEngine;

/// <summary>
/// Codes are strings, so comparisons must match text exactly; "3" and "03" are different codes.
/// </summary>
public class CKnowledgeCode
{

    /// <summary>
    /// 标准的考核的代码
    /// </summary>
    public const string GENERALIZATION_CODE = "0";

    /// <summary>
    /// Pairs with GENERALIZATION_CODE, as each subject below has a generalization and special
    /// variant.
    /// </summary>
    public const string SPECIAL_CODE = "1";

    /// <summary>
    /// 体育看台综合的考纲代码
    /// </summary>
    public const string GENERALIZATION_SPORTS_CODE = "2";

    /// <summary>
    /// 物理考纲代码
    /// </summary>
    public const string GENERALIZATION_PHYSICS_CODE = "3";

    /// <summary>
    /// 物理专题代码
    /// </summary>
    public const string SPECIAL_PHYSICS_CODE = "4";

    /// <summary>
    /// 化学考纲代码
    /// </summary>
    public const string GENERALIZATION_CHEMISTRY_CODE = "5";

    /// <summary>
    /// 初中中国的地图地势位置的代码 基础测试考纲
    /// 721910803010 是考纲代码
    /// </summary>
    public const string GENERALIZATION_GEOGRAPHY_03010 = "721910803010";

    /// <summary>
    /// 初中中国的地图地势位置的代码 会考复习天梯
    /// </summary>
    public const string GENERALIZATION_GEOGRAPHY_TIANTI = "721910803110";

    /// <summary>
    /// 与该代码共用同一个图 压力和密度考纲  展开 全综
    /// </summary>
    public const string ENERALIZATION_PHYSICS_02013 = "978708402013";

    /// <summary>
    /// 与该代码共用同一个图 压力和密度考纲  展开 全综
    /// </summary>
    public const string ENERALIZATION_PHYSICS_03013 = "978709403013";

    /// <summary>
    /// 性质探究的共同课题
    /// </summary>
    public const string GEO_8_1 = "geo_8_1";

    /// <summary>
    /// 科学综合的考纲代码
    /// </summary>
    public const string GENERALIZATION_SCIENCE_CODE = "6";

    /// <summary>
    /// 毕业测试的代码
    /// </summary>
    public const string GENERALIZATION_SPORTSMIDEXAM_CODE = "7";

    /// <summary>
    /// Codes "0" to "8" are each used once; a new subject code must not reuse one of them.
    /// </summary>
    public const string SPECIAL_SCIENCE_CODE = "8";
    
}
