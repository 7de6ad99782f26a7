/*
 * Event ids of the older bus grouped by the window that hears them. MSG_VIEW_WINDOW.CHANGE opens a
 * knowledge point (the learning-record and favourite rows raise it with the point's id, as their
 * twins LearnItem and CollectItem raise 3001). MSG_CKNOWLEDGE_POINT_WINDOW.INIT asks the
 * knowledge-point directory window to build itself again.
 */
public class ListenTypeEnum
{
    public class MSG_VIEW_WINDOW
    {
        public const int CHANGE = 3001;
    }

    public class MSG_CKNOWLEDGE_POINT_WINDOW
    {
        public const int INIT = 3015;
    }
}
