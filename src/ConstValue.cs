/*
 * User module event on the older bus: InitUserModule, raised when the registration flow closes, so
 * the user module starts over.
 */
public enum ConstValue
{
    InitUserModule = 1502,
}
