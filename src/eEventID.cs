/*
 * Event ids of EventMgr used by the H5 entry (Main_H5) and Utils.Quit. Entering a knowledge point
 * is the same event as EventDefine.Event_OpenKnowledgePointWindow (3001, with the knowledge point
 * id): StartLoading raises it by number, Main_H5 by this name, and both CGameManager and Main_H5
 * listen for it. Leaving for the host (Utils.Quit's MAINDOOR_QUIT) is leaving the knowledge point:
 * EventDefine.Event_ExitKnowledgePointWindow (3003), which CGameManager listens for. The older
 * windows' events (EEventID in their code, one enum under two spellings) have numbers of their own:
 * no listener uses them as literals.
 */
public enum eEventID
{
    ENTER_KONW_LEDGE = 3001,
    START_LOAD_KP = 3013,
    MAINDOOR_QUIT = 3003,
    EVENT_WIN_CLOSED = 1401,
    EVENT_APPRECOG_UPDATE_NOTE = 1402,
    EVENT_WX_PAY_SUCCESS = 1403,
    EVENT_RECOVERSUCCESS = 1404,
}
