/*
 * Older-bus event of the user centre's order list: EVENT_CLICK_ORDER (no argument) shows or hides the
 * order list while an order's details are open. EventDefine.MyOrderPanelBackClicked is the same event
 * under the newer name.
 */
public enum eEventsInMyInfoCenter
{
    EVENT_CLICK_ORDER = 7101,
}
