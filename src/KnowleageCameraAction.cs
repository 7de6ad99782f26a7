/*
 * What a drag does to the knowledge-point camera (CKnowledgeManager.ckCameraActionType): 1 orbits
 * (WatchTagetMove), 2 pans (TranslationDrag); 0 is neither.
 */
public enum KnowleageCameraAction
{
    Rotate = 1,
    Move = 2,
}
