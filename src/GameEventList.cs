/*
 * The second chemistry level's event names for the same EventMgr ids the lab items raise as numbers
 * (see EventID): close-up camera 6032, animation 6021, delayed action 6033, finish label 6026, next
 * state delay 6028, click item state 6023; the cartoon's narration goes to the lesson's sound
 * player (6030).
 */
namespace Assets.Scripts.Framework
{
    public class GameEventList
    {
        public static int PlayAniAction_Level2 = EventID.TP_Chemistry_Model_PlayAnimation;
        public static int ChangeItemActive_BorHOPotion_Level2 = EventID.OnClickItemIsActivateCloseState;
        public static int ChemistrySecLevel2SetBtnOrTextActive = EventID.TP_Chemistry_Item_ShowFinishLabel;
        public static int ChemistrySecLevel2ChangeSubTitleActive = EventID.TP_Chemistry_EmptyActiveState;
        public static int PlayCarroonAudio_Level2 = EventID.TP_Chemistry_Play_Sound;
        public static int ChangeVirtualCameraActive_Chemistry_Level2 = EventID.TP_Chemistry_FeatureCamera;
        public static int TimerAction_Level2 = EventID.TP_Chemistry_DelayAction;
    }
}
