/*
 * Events the special chemistry lesson manager hears and raises on EventMgr: a step's sound
 * <string path> (the number the interactive panel raises as EventID.TP_Chemistry_Play_Sound),
 * resetting the model camera (EventID.TP_Chemistry_ResetFeatureCamera), and the lesson's cartoon
 * being created <bool>.
 */
public enum eEvents
{
    EE_ResetModelCamera = 6029,
    EE_PlayKSoundOrAudio = 6030,
    EE_KnowledgeCreateCartoon = 6034,
}
