/*
 * Knowledge-point navigation events. The ones with a meaning that EventDefine names carry its
 * number: KMARK_READ opens the point given (3001), BACK leaves the point (3003, as LeftNavWidget
 * raises it by number), KNOW_LEAGE is a point that failed to load (3008), JUGADRAW_PLACE returns to
 * the home page (3011). The lesson changes have numbers of their own.
 */
public enum eEvent
{
    EVENT_UIEVENT_KMARK_READ = 3001,
    EVENT_UIEVENT_BACK = 3003,
    EVENT_UIEVENT_KNOW_LEAGE = 3008,
    EVENT_UIEVENT_JUGADRAW_PLACE = 3011,
    EVENT_UIEVENT_NEW_KPOINT_CHANGE = 3016,
    EVENT_UIEVENT_KPOINT_CHANGE = 3017,
    EVENT_UIEVENT_CMARK_READ = 3018,
}
