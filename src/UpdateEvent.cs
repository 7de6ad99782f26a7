/*
 * Home page events on the older bus. HOMEPAGE_SCROLLHORIZONTAL_BYVALUE carries the page's scroll
 * height (a float, as StudyCenterPanel raises it by number, 1003). The search bar hands its text up
 * with UP_TO_PARENT_SETINHOMEPAGE_SEARCHVALUE (a string); the AR button raises PREPARE_OPENUIWINDOW
 * with the window name, then ARBUTTON_CLICK.
 */
public class UpdateEvent
{
    public const int HOMEPAGE_SCROLLHORIZONTAL_BYVALUE = 1003;
    public const int UP_TO_PARENT_SETINHOMEPAGE_SEARCHVALUE = 1106;
    public const int PREPARE_OPENUIWINDOW = 1107;
    public const int ARBUTTON_CLICK = 1108;
}
