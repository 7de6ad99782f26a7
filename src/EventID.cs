/*
 * Event ids on EventMgr for the chemistry lessons and the science guide. Each name has the number that
 * raiser and listener share: the lab items raise 6021 (play
 * an animation <string, bool, Action>), 6022 (an item's action ended <eChemistryItemType,
 * eChemistryItemType>), 6023 (a click item's state <eChemistryItemType>), 6024 (a tip <string, bool,
 * string>), 6025 and 6026 (start and finish labels <bool, SpecialChemistryItemLableInfo>), 6027 (the
 * arrow <bool, Vector3>), 6028 (the delay to the next state <float>), 6032 (a close-up camera
 * <string>) and 6033 (a delayed action <float, Action>); the interactive root panel listens for 6031
 * (a sub-experiment finished <eCSInteractSubType>). The lesson manager hears 6029 (reset the model
 * camera) and 6030 (play a sound <string>) under eEvents. Loading uses EventDefine's numbers.
 */
public class EventID
{
    //播放动画<string 动画名, bool, Action 完成回调>
    public const int TP_Chemistry_Model_PlayAnimation = 6021;
    public const int OnClickPlayPrepareAndAutomaticEnd = 6021;
    //物体操作结束<eChemistryItemType, eChemistryItemType>
    public const int TP_Chemistry_Item_Action_End = 6022;
    //点击物体关闭状态<eChemistryItemType>
    public const int OnClickItemIsActivateCloseState = 6023;
    //提示<string 提示, bool, string 提示ID>
    public const int TP_Chemistry_Model_ShowTip = 6024;
    //开始标签<bool, SpecialChemistryItemLableInfo>
    public const int TP_Chemistry_Item_ShowLabel = 6025;
    //完成标签<bool, SpecialChemistryItemLableInfo>
    public const int TP_Chemistry_Item_ShowFinishLabel = 6026;
    public const int OnGenerationFinishHintLabel = 6026;
    //箭头<bool, Vector3>
    public const int TP_Chemistry_Item_ShowArrow = 6027;
    public const int OnClickItemSetArrow = 6027;
    //进入下一状态的延时<float>
    public const int TP_Chemistry_EmptyActiveState = 6028;
    //复位模型相机
    public const int TP_Chemistry_ResetFeatureCamera = 6029;
    //播放声音<string 路径>
    public const int TP_Chemistry_Play_Sound = 6030;
    //子实验完成<eCSInteractSubType>
    public const int TP_Chemistry_FinishChilidPanel = 6031;
    //特写相机<string 相机ID>
    public const int TP_Chemistry_FeatureCamera = 6032;
    public const int OnPrepareFromAnimationFeatureCamera = 6032;
    //延时执行<float, Action>
    public const int TP_Chemistry_DelayAction = 6033;
    public const int OnReactStartDelayControlItem = 6033;
    //科学引导语音开关
    public const int Event_IsOpenAudio = 6036;
    //知识点加载进度<int 0开始,1完成>
    public const int LOADING_PROGRESS = EventDefine.Event_LoadingKnowledgePoint;
    //知识点加载失败
    public const int LOADING_ERROR = EventDefine.Event_Knowledge_LoadError;
}
