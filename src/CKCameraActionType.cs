/*
 * The knowledge-point camera's drag modes as the numbers CKnowledgeManager.ckCameraActionType holds
 * (KnowleageCameraAction's): 0 neither, 2 pans.
 */
public class CKCameraActionType
{
    public const int Idle = 0;
    public const int Move = (int)KnowleageCameraAction.Move;
}
