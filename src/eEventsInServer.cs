/*
 * Older-bus event: EVENT_CLICK_WINDOW_ORDER (no argument) asks to pay for the order just put into
 * CUserInfoManager's order info; EventDefine.OrderPruchaseClick is the same event under the newer name.
 */
public enum eEventsInServer
{
    EVENT_CLICK_WINDOW_ORDER = 7111,
}
