/*
 * Ids of the EventMgr events that a knowledge point's content and KnowleageWindow exchange: the
 * content shows, enables and names the window's previous/next panel buttons and its question
 * badge; the window raises PrevPanel/NextPanel when they are tapped and StartAutoPlay when voice
 * is switched. No present raiser uses a literal for them, so they take a block of their own.
 */
public enum CustEvent
{
    ShowPrevPanelBtn = 8001,
    SetPrevPanelBtnState = 8002,
    SetPrevPanelBtnName = 8003,
    ShowNextPanelBtn = 8004,
    SetNextPanelBtnState = 8005,
    SetNextPanelBtnName = 8006,
    ShowQABdg = 8007,
    PrevPanel = 8008,
    NextPanel = 8009,
    StartAutoPlay = 8010,
}
