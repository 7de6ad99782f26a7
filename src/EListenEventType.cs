/*
 * Book screen events on the older bus, numbered as their twin BookPanel raises and hears them by
 * number: the user's info refreshed (1201) or logged out (1202), the current lesson of the catalogue
 * (1301, with the lesson id). The grid height (a float), the home button and the grade filter (a
 * string) have numbers of their own.
 */
public enum EListenEventType
{
    eEvent_NeedRefreshUserInfo = 1201,
    eEvent_ExitLoginUserInfo = 1202,
    eEvent_CurrCatalogChange = 1301,
    eEvent_ChangeCatalogGridHeight = 1303,
    eEvent_HomeBook = 1304,
    eEvent_HomeBookCatalog = 1305,
}
