/*
 * Older-bus event of the person centre: EVEN_CHANGE_ORDER_HEIGHT <float> carries the page height
 * the order list needs; it is the page-height event that NewPayWidget raises as 1003.
 */
public enum eEventsInPersonCenter
{
    EVEN_CHANGE_ORDER_HEIGHT = 1003,
}
