/*
 * User module events on the older bus: CloseRegisterWindow asks the registration flow to close.
 */
public enum UserModuleListen
{
    CloseRegisterWindow = 1501,
}
