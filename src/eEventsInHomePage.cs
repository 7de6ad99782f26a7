/*
 * Home page events on the older bus: EVENT_UPDATE_USER_INFO is the user-info refresh that
 * HomePagePanel and BookPanel hear as 1201.
 */
public enum eEventsInHomePage
{
    EVENT_UPDATE_USER_INFO = 1201,
}
